namespace Game.Engine
{
    /// <summary>
    /// Интерфейс провайдера состояний - ResetState()
    /// </summary>
    public interface IResetState
    {
        //Перезагрузить все состояние в начальное состояние без эффектов
        void ResetState();
    }
}
