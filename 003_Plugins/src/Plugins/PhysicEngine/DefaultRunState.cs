/*
 * Running state: on entry it cross-fades to its animator state over 0.1 and adds no conditions.
 * moveFullSpeed uses velocityRunSpeed while this state is current.
 */
namespace Plugins.PhysicEngine
{
    public class DefaultRunState : BaseFsmState
    {
        public DefaultRunState(AtomicCharacterFsm fsm, AtomicCharacterCore core, AtomicCharacterAnim anim, int stateHashName = -1)
        {
            BaseCompose(fsm, core, anim, stateHashName);
        }
        
        public override void OnEnter(FsmStateEnum current, FsmStateEnum prev)
        {
            base.OnEnter(current, prev);
            atomicCharacterAnim.CrossFadeCallback(defaultAnimatorStateHashName, null, 0.1f);
        }

        public override void OnExit()
        {
        }

        public override void OnUpdate(float deltaTime)
        {
        }
    }
}
