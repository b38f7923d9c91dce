/*
 * Placeholder state with no entry animation and no condition changes; the machine passes through
 * it while remapping weapon groups.
 */
namespace Plugins.PhysicEngine
{
    public class DefaultNoneState : BaseFsmState
    {
        public DefaultNoneState(AtomicCharacterFsm fsm, AtomicCharacterCore core, AtomicCharacterAnim anim, int stateHashName = -1)
        {
            BaseCompose(fsm, core, anim, stateHashName);
        }

        public override void OnExit()
        {
        }

        public override void OnUpdate(float deltaTime)
        {
        }
    }
}
