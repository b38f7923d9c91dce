/*
 * Crouching state: on entry it cross-fades to its animation, then blocks jumping and the walk, run
 * and sprint conditions until exit. Unlike the air and jump states, it leaves crouchCondition
 * open.
 */
using Atomic.Elements;

namespace Plugins.PhysicEngine
{
    public class DefaultCrouchState : BaseFsmState
    {
        public DefaultCrouchState(AtomicCharacterFsm fsm, AtomicCharacterCore core, AtomicCharacterAnim anim, int stateHashName = -1)
        {
            BaseCompose(fsm, core, anim, stateHashName);
        }
        
        public override void OnEnter(FsmStateEnum current, FsmStateEnum prev)
        {
            base.OnEnter(current, prev);
            atomicCharacterAnim.CrossFadeCallback(defaultAnimatorStateHashName, null, 0.1f);
            
            atomicCharacterCore.jumpComponent.jumpCondition.Append(falseValue);
            
            atomicCharacterFsm.velocityWalkCondition.Append(falseValue);
            atomicCharacterFsm.velocityRunCondition.Append(falseValue);
            atomicCharacterFsm.velocitySprintCondition.Append(falseValue);
        }

        /// <summary>
        /// Removes the same four values that OnEnter appended.
        /// </summary>
        public override void OnExit()
        {
            atomicCharacterCore.jumpComponent.jumpCondition.Remove(falseValue);
            atomicCharacterFsm.velocityWalkCondition.Remove(falseValue);
            atomicCharacterFsm.velocityRunCondition.Remove(falseValue);
            atomicCharacterFsm.velocitySprintCondition.Remove(falseValue);
        }

        public override void OnUpdate(float deltaTime)
        {
        }
    }
}
