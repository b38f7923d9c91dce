namespace Plugins.PhysicEngine
{
    /// <summary>
    /// NoneState is first, so it is the default value 0 of an unset field.
    /// </summary>
    public enum FsmStateEnum
    {
        NoneState,
        CrouchState,
        WalkState,
        RunState,
        SprintState,
        JumpState,
        AirState,
        DeathState
    }
}
