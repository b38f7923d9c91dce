/*
 * Jumping state: on entry it cross-fades to its animator state over 0.1 and holds a false in the
 * jump, crouch, walk, run and sprint conditions. OnExit removes each of them again.
 */
using Atomic.Elements;

namespace Plugins.PhysicEngine
{
    public class DefaultJumpState : BaseFsmState
    {
        public DefaultJumpState(AtomicCharacterFsm fsm, AtomicCharacterCore core, AtomicCharacterAnim anim, int stateHashName = -1)
        {
            BaseCompose(fsm, core, anim, stateHashName);
        }
        
        /// <summary>
        /// Same blocking set as DefaultAirState, so jump and crouch stay gated until the state
        /// exits.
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

        /// <summary>
        /// Mirrors OnEnter one to one, so after exit no value from this state remains in any
        /// condition.
        /// </summary>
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
