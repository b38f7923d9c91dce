namespace Game.Engine
{
    /// <summary>
    /// ActivateMechanism turns a mechanism on and DeactivateMechanism turns it off.
    /// </summary>
    public interface IMechanism
    {
        void ActivateMechanism();
        
        void DeactivateMechanism();
    }
}
