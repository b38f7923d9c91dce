/*
 * Lets an actor find and trigger an interactable object in front of it. Compose wires the
 * condition, the cast origin and direction, and the action, then builds an ActiveInteractMechanic
 * that shares the interactedObject variable. OnUpdate drives that mechanic, which keeps the
 * variable pointing at the current target. interactAction reads the variable to raise
 * interactEvent with the target's kind. Compose must run before OnUpdate or interactAction.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Extensions;
using AtomicExt.Expression;
using Plugins.SystemExt;
using Game.Engine;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class ActiveInteractComponent : IDisposable, IUpdate, ILogic
    {
        [SerializeField] private DebugData debugData;
        /// <summary>
        /// Raises the cast origin above the supplied position; with the default, a position at the
        /// feet is cast from half a unit up.
        /// </summary>
        [SerializeField] private Vector3 interactOffset = new Vector3(0f, 0.5f, 0f);
        [SerializeField] private AtomicValue<float> interactMaxDistance = new AtomicValue<float>(1f);

        public AtomicFunction<bool> canInteract;
        [Atomic.Objects.Get("ActiveInteractAction")] public AtomicAction interactAction;
        public AtomicEvent<InteractObjectEnum> interactEvent;
        public AndExpression interactCondition;
        [SerializeField] private AtomicFunction<Vector3> interactPosition;
        [SerializeField] private AtomicFunction<Vector3> interactDirection;
        
        public AtomicVariable<Atomic.Objects.AtomicObject> interactedObject;

        private ActiveInteractMechanic _activeInteractMechanic;

        public void Compose(IAtomicValue<Vector3> position, IAtomicValue<Vector3> direction)
        {
            // Interaction needs both the condition and a current target; an empty interactedObject
            // makes this false.
            canInteract.Compose(() => interactCondition.Invoke() && interactedObject.Value);

            interactPosition.Compose(() => position.Value + interactOffset);
            interactDirection.Compose(() => direction.Value);
            
            interactAction.Compose(() =>
            {
                // Only the event is raised; the target's own PassiveInteractAction is not invoked
                // here.
                if (canInteract.Invoke() && TryGetInteractObjectEnum(out var interactObjectEnum))
                {
                    interactEvent?.Invoke(interactObjectEnum);
                }
            });

            _activeInteractMechanic = new ActiveInteractMechanic
            (
                debugData,
                interactedObject,
                interactPosition,
                interactDirection,
                interactMaxDistance
            );
        }

        /// <summary>
        /// Reads the kind the target exposes under the PassiveInteractObject key, which
        /// PassiveInteractComponent binds to its interactObjectEnum; with no target it returns None
        /// and false.
        /// </summary>
        public bool TryGetInteractObjectEnum(out InteractObjectEnum interactObjectEnum)
        {
            if (interactedObject.Value)
            {
                interactObjectEnum = interactedObject.Value.GetValue<InteractObjectEnum>("PassiveInteractObject").Value;
                return true;
            }

            interactObjectEnum = InteractObjectEnum.None;
            return false;
        }

        public void OnUpdate(float deltaTime)
        {
            _activeInteractMechanic.OnUpdate(deltaTime);
        }

        public void Dispose()
        {
            interactEvent.Dispose();
            interactedObject.Dispose();
        }
    }
}
