/*
 * Makes an object react to interactors: it counts and toggles its state on each allowed
 * interaction, publishes enter and exit notifications, and can be reset. Its actions are exposed
 * under the keys PassiveInteractAction, PassiveInteractEnterAction and PassiveInteractExitAction.
 * ActiveInteractMechanic invokes the enter and exit actions by name. interactObjectEnum is exposed
 * as PassiveInteractObject and read by ActiveInteractComponent. Compose must run before any action
 * is invoked.
 */
using System;
using Atomic.Elements;
using Atomic.Extensions;
using AtomicExt.Expression;
using Plugins.SystemExt;
using Game.Engine;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class PassiveInteractComponent : IDisposable
    {
        [Atomic.Objects.Get("PassiveInteractObject")] public AtomicValue<InteractObjectEnum> interactObjectEnum;
        
        public AtomicFunction<bool> canInteract;
        public AtomicVariable<LimitData> interactLimitData;
        [Atomic.Objects.Get("PassiveInteractAction")] public AtomicAction<Atomic.Objects.AtomicObject> interactAction;
        public AtomicEvent<PassiveInteractData> interactEvent;
        public AndExpression interactActionCondition;

        [Atomic.Objects.Get("PassiveInteractEnterAction")] public AtomicAction enterAction;
        public AtomicEvent enterEvent;

        [Atomic.Objects.Get("PassiveInteractExitAction")] public AtomicAction exitAction;
        public AtomicEvent exitEvent;

        public AtomicAction stateResetAction;
        public AtomicEvent stateResetEvent;
        
        public AtomicEvent<PassiveInteractData> stateChangeEvent;
        public AtomicVariable<int> stateInt;
        public AtomicVariable<bool> stateBool;

        public void Compose(Transform transform)
        {
            canInteract.Compose(() =>
            {
                var condition = interactActionCondition.Invoke();
                // A limit above zero caps the number of interactions, and zero or less means
                // unlimited. Example: a limit of 3 allows offsets 0, 1 and 2, then blocks after
                // the third interaction.
                if (interactLimitData.Value.limit > 0)
                {
                    return condition && interactLimitData.Value.offset < interactLimitData.Value.limit;
                }
                
                return condition;
            });
            
            // Resets the counters and sends one state change with a null target, then clears the
            // limit offset so interactions are allowed again.
            stateResetAction.Compose(() =>
            {
                stateInt.Value = 0;
                stateBool.Value = false;
                
                PassiveInteractData data = new()
                {
                    target = null,
                    interactObjectEnum = interactObjectEnum.Value,
                    stateInt = stateInt.Value,
                    stateBool = stateBool.Value
                };
                
                stateResetEvent?.Invoke();
                stateChangeEvent?.Invoke(data);
                interactLimitData.Value.offset = 0;
            });
        
            // Each allowed interaction advances the limit offset, increments stateInt and flips
            // stateBool. Starting from zero, the first gives 1 and true and the second gives 2 and
            // false.
            interactAction.Compose((interactor) =>
            {
                if (canInteract.Invoke())
                {
                    var limitData = interactLimitData.Value;
                    limitData.offset += 1;

                    stateInt.Value += 1;
                    stateBool.Value = !stateBool.Value;

                    PassiveInteractData data = new()
                    {
                        target = interactor,
                        interactObjectEnum = interactObjectEnum.Value,
                        stateInt = stateInt.Value,
                        stateBool = stateBool.Value
                    };

                    // Listeners to the state change hear it before the plain interact event.
                    stateChangeEvent?.Invoke(data);
                    interactEvent?.Invoke(data);
                }
            });

            enterAction.Compose(() =>
            {
                enterEvent?.Invoke();
            });
            
            exitAction.Compose(() =>
            {
                exitEvent?.Invoke();
            });
        }

        public void Dispose()
        {
            interactEvent.Dispose();
            stateChangeEvent.Dispose();
            stateResetEvent.Dispose();
            stateInt.Dispose();
            stateBool.Dispose();
            interactLimitData.Dispose();
            enterEvent.Dispose();
            exitEvent.Dispose();
        }
    }

    /// <summary>
    /// Snapshot of the state sent with each change; target is null for a reset.
    /// </summary>
    [Serializable]
    public class PassiveInteractData
    {
        public InteractObjectEnum interactObjectEnum;
        public Atomic.Objects.AtomicObject target;
        public int stateInt;
        public bool stateBool;
    }
}
