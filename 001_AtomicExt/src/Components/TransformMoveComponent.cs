/*
 * Moves a transform along a direction at a set speed on each update and reports whether it is
 * moving. Compose adds canMove to the AND condition and defines isMoving as a nonzero direction
 * with that condition true. It also builds a TransformMoveDirectionMechanic that writes position
 * through a property wrapper. OnUpdate forwards the frame time to that mechanic, so Compose must
 * come first.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using AtomicExt;
using AtomicExt.Expression;
using UnityEngine;

namespace AtomicExt.Components
{
    [Serializable]
    [Is("IsMovable")]
    public class TransformMoveComponent : IDisposable, IUpdate, ILogic
    {
        [Get("CanMove")] public AtomicVariable<bool> canMove = new(true);
        [Get("MoveSpeed")] public AtomicVariable<float> moveSpeed = new(1);
        [Get("MoveDirection")] public AtomicVariable<Vector3> moveDirection;
        [Get("IsMoving")] public AtomicFunction<bool> isMoving;
        [Get("MoveCondition")] public AndExpression moveCondition;

        private TransformMoveDirectionMechanic transformMoveDirectionMechanic;

        public void Compose(Transform transform)
        {
            moveCondition.Append(canMove);
            isMoving.Compose(() => moveDirection.Value.sqrMagnitude > 0 && moveCondition.Invoke());
            // The mechanic is gated by canMove alone; other members added to moveCondition affect
            // isMoving but not movement.
            transformMoveDirectionMechanic = new TransformMoveDirectionMechanic(
                canMove,
                transform.AsProperty(
                    it => it.position,
                    (it, value) => it.position = value),
                moveDirection,
                moveSpeed
            );
        }

        public void OnUpdate(float deltaTime)
        {
            transformMoveDirectionMechanic.OnUpdate(deltaTime);
        }

        public void Dispose()
        {
            moveDirection?.Dispose();
        }
    }
}
