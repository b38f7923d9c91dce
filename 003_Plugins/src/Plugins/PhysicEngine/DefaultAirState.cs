/*
 * Airborne state: on entry it cross-fades to its animator state over 0.1 and holds a false in the
 * jump, crouch and all three speed conditions. OnExit removes exactly those values again.
 */
using Atomic.Elements;

namespace Plugins.PhysicEngine
{
    public class DefaultAirState : BaseFsmState
    {
        public DefaultAirState(AtomicCharacterFsm fsm, AtomicCharacterCore core, AtomicCharacterAnim anim, int stateHashName = -1)
        {
            BaseCompose(fsm, core, anim, stateHashName);
        }
        
        /// <summary>
        /// Each Append here has a matching Remove in OnExit; adding a condition on one side only
        /// would leave it blocked after the state ends.
        /// </summary>
        public override void OnEnter(FsmStateEnum current, FsmStateEnum prev)
        {
            base.OnEnter(current, prev);
            atomicCharacterAnim.CrossFadeCallback(defaultAnimatorStateHashName, null, 0.1f);

            atomicCharacterCore.jumpComponent.jumpCondition.Append(falseValue);
            atomicCharacterCore.crouchComponent.crouchCondition.Append(falseValue);

            atomicCharacterFsm.velocityWalkCondition.Append(falseValue);
            atomicCharacterFsm.velocityRunCondition.Append(falseValue);
            atomicCharacterFsm.velocitySprintCondition.Append(falseValue);
        }

        public override void OnExit()
        {
            atomicCharacterCore.jumpComponent.jumpCondition.Remove(falseValue);
            atomicCharacterCore.crouchComponent.crouchCondition.Remove(falseValue);
            atomicCharacterFsm.velocityWalkCondition.Remove(falseValue);
            atomicCharacterFsm.velocityRunCondition.Remove(falseValue);
            atomicCharacterFsm.velocitySprintCondition.Remove(falseValue);
        }

        public override void OnUpdate(float deltaTime)
        {
        }
    }
}
