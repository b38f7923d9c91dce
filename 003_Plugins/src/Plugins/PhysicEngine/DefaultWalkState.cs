/*
 * Walking state: on entry it cross-fades to its animation and blocks only jumpCondition while
 * current, removing that one value on exit. The speed conditions stay unblocked, and moveFullSpeed
 * uses velocityWalkSpeed.
 */
namespace Plugins.PhysicEngine
{
    public class DefaultWalkState : BaseFsmState
    {
        public DefaultWalkState(AtomicCharacterFsm fsm, AtomicCharacterCore core, AtomicCharacterAnim anim, int stateHashName = -1)
        {
            BaseCompose(fsm, core, anim, stateHashName);
        }
        
        public override void OnEnter(FsmStateEnum current, FsmStateEnum prev)
        {
            base.OnEnter(current, prev);
            atomicCharacterAnim.CrossFadeCallback(defaultAnimatorStateHashName, null, 0.1f);
            
            atomicCharacterCore.jumpComponent.jumpCondition.Append(falseValue);
        }

        public override void OnExit()
        {
            atomicCharacterCore.jumpComponent.jumpCondition.Remove(falseValue);
        }

        public override void OnUpdate(float deltaTime)
        {
        }
    }
}
