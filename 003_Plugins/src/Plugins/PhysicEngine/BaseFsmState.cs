/*
 * Base for the movement states that AtomicCharacterFsm keeps in its dictionary and switches
 * between. BaseCompose stores the machine, core and animation parts plus an animator state hash,
 * which subclasses cross-fade to on entry; OnEnter records the state pair the machine passes in.
 * By default a state never asks to leave: HasExit is false and ExitState names NoneState.
 */
using Atomic.Elements;

namespace Plugins.PhysicEngine
{
    public abstract class BaseFsmState
    {
        protected int defaultAnimatorStateHashName;
        protected FsmStateEnum currentFsmState;
        protected FsmStateEnum prevFsmState;
        
        protected AtomicCharacterFsm atomicCharacterFsm;
        protected AtomicCharacterCore atomicCharacterCore;
        protected AtomicCharacterAnim atomicCharacterAnim;
        
        /// <summary>
        /// Per-instance constants, so a state's Remove takes out only the value that the same state
        /// appended.
        /// </summary>
        protected readonly AtomicValue<bool> falseValue = new AtomicValue<bool>(false);
        protected readonly AtomicValue<bool> trueValue = new AtomicValue<bool>(true);
        
        public abstract void OnExit();
        public abstract void OnUpdate(float deltaTime);
        
        protected void BaseCompose(AtomicCharacterFsm fsm, AtomicCharacterCore core, AtomicCharacterAnim anim, int stateHashName = -1)
        {
            atomicCharacterFsm = fsm;
            atomicCharacterCore = core;
            atomicCharacterAnim = anim;
            
            
            // Stays -1 when no hash is given; SetDefaultAnimatorStateHashName can replace it
            // later.
            defaultAnimatorStateHashName = stateHashName;
        }
        
        public void SetDefaultAnimatorStateHashName(int stateHashName)
        {
            defaultAnimatorStateHashName = stateHashName;
        }
        
        public virtual bool HasExit()
        {
            return false;
        }

        public virtual FsmStateEnum ExitState()
        {
            return FsmStateEnum.NoneState;
        }

        public virtual void OnEnter(FsmStateEnum current, FsmStateEnum prev)
        {
            this.prevFsmState = prev;
            this.currentFsmState = current;
        }
    }
}
