/*
 * Turns a transform smoothly toward rotateDirection when the rotate condition allows it. Compose
 * wires canRotate and isRotating to the condition and builds a SmoothRotateMechanic that writes
 * the transform's rotation through a property wrapper. OnUpdate forwards to that mechanic, so
 * Compose must run first.
 */
using System;
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Extensions;
using AtomicExt.Expression;
using Game.Engine;
using UnityEngine;

namespace Game.Engine
{
    [Serializable]
    public sealed class RotateComponent : IDisposable, IUpdate, ILogic
    {
        public AtomicFunction<bool> canRotate;
        public AtomicVariable<float> rotateSpeed;
        [Atomic.Objects.Get("RotateDirection")] public AtomicVariable<Vector3> rotateDirection;
        public AtomicFunction<bool> isRotating;
        public AndExpression rotateCondition;
        
        private SmoothRotateMechanic _smoothRotateMechanic;
        
        public void Compose(Transform transform)
        {
            canRotate.Compose(() => rotateCondition.Invoke());
            // A zero direction makes isRotating false even when rotation is allowed.
            isRotating.Compose(() => rotateDirection.Value.sqrMagnitude > 0f && rotateCondition.Invoke());
            
            _smoothRotateMechanic = new SmoothRotateMechanic
            (
                canRotate,
                transform.AsProperty(it => it.rotation, (it, value) => it.rotation = value),
                rotateDirection,
                rotateSpeed
            );
        }

        public void OnUpdate(float deltaTime)
        {
            _smoothRotateMechanic.OnUpdate(deltaTime);
        }

        public void Dispose()
        {
            rotateSpeed?.Dispose();
            rotateDirection?.Dispose();
        }
    }
}
