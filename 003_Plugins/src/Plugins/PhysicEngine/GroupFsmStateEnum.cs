namespace Plugins.PhysicEngine
{
    /// <summary>
    /// Sent to the Animator as an int, so the order of the values matters.
    /// </summary>
    public enum GroupFsmStateEnum
    {
        GroupDefaultState,
        GroupMeleeOneHandState,
        GroupHandgunState,
        GroupAssaultRifleState,
        GroupMageState
    }
}
