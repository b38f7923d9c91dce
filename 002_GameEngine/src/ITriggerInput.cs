namespace Game.Engine
{
    /// <summary>
    /// Интерфейс провайдера состояний - TriggerInput()
    /// </summary>
    public interface ITriggerInput
    {
        //Вызвать интеракт
        void TriggerInput();
    }
}
