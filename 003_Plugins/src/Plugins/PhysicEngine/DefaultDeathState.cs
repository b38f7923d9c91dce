/*
 * Death state: on entry it only cross-fades to its animator state. It adds no conditions and has
 * no exit work, and the machine's air and ground handlers do not leave it.
 */
namespace Plugins.PhysicEngine
{
    public class DefaultDeathState : BaseFsmState
    {
        public DefaultDeathState(AtomicCharacterFsm fsm, AtomicCharacterCore core, AtomicCharacterAnim anim, int stateHashName = -1)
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
