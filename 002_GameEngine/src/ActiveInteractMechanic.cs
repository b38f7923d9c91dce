/*
 * Tracks which passive-interactable object lies ahead each frame and tells it when it is entered
 * or left. OnUpdate casts forward from the supplied position and direction and keeps a hit only if
 * it is an AtomicObject of type TypePassiveInteractable. It writes that object into the shared
 * interactedObject variable. The old target's PassiveInteractExitAction is invoked before it is
 * replaced, and the new one's PassiveInteractEnterAction after.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    public class ActiveInteractMechanic : IUpdate, ILogic
    {
        private readonly DebugData _debugData;

        private readonly IAtomicVariable<AtomicObject> _interactedObject;

        private readonly IAtomicExpression<bool> _interactCondition;
        private readonly IAtomicEvent _interactEvent;

        private readonly IAtomicValue<Vector3> _position;
        private readonly IAtomicValue<Vector3> _direction;
        private readonly IAtomicValue<float> _maxDistance;

        private Vector3 _selectedHitPoint;
        private Vector3 _selectedNormal;

        public ActiveInteractMechanic
        (
            DebugData debugData,
            IAtomicVariable<AtomicObject> interactedObject,
            IAtomicValue<Vector3> position,
            IAtomicValue<Vector3> direction,
            IAtomicValue<float> maxDistance
        )
        {
            _debugData = debugData;
            _interactedObject = interactedObject;
            _position = position;
            _direction = direction;
            _maxDistance = maxDistance;
        }
        
        public void OnUpdate(float deltaTime)
        {
            // Each frame has three outcomes: a new valid target (exit the old one, enter the new
            // one), the same target (stay), or no valid target (exit and clear).
            if (CastRayAndSphere(out var hitInfo))
            {
                if (hitInfo.collider
                    .TryGetComponent<AtomicObject>(out var atomicObject) && atomicObject.Is("TypePassiveInteractable"))
                {
                    if (_interactedObject.Value != atomicObject)
                    {
                        // The old target gets its exit before the variable changes, so it is not
                        // left in an entered state when a neighbouring object is hit.
                        if (_interactedObject.Value)
                        {
                            InteractExit(_interactedObject.Value);
                        }

                        _interactedObject.Value = atomicObject;
                        InteractEnter(_interactedObject.Value);
                    } else
                    {
                        InteractStay(_interactedObject.Value, hitInfo.point, hitInfo.normal);
                    }
                } else if (_interactedObject.Value)
                {
                    // A hit on something that is not a passive interactable counts as losing the
                    // target, the same as hitting nothing.
                    InteractExit(_interactedObject.Value);
                    _interactedObject.Value = null;
                }
            } else if (_interactedObject.Value)
            {
                InteractExit(_interactedObject.Value);
                _interactedObject.Value = null;
            }
        }

        private bool CastRayAndSphere(out RaycastHit hitInfo)
        {
            if (_debugData.isDebugging)
            {
                Debug.DrawRay(_position.Value, _direction.Value * _maxDistance.Value, _debugData.debugColor, _debugData.debugDuration);
            }
            
            // The raycast uses no layer mask, and the thicker capsule is tried only when this thin
            // ray misses.
            bool rayCastHit = Physics.Raycast(_position.Value, _direction.Value, out hitInfo, _maxDistance.Value);
            if (!rayCastHit)
            {
                // r is 0.5, so the capsule has end spheres centred 0.5 below and 0.5 above the
                // origin with radius 0.5, sweeping a shape 2 units tall and 1 wide along the
                // direction.
                const float r = 2f / 4f;
                Vector3 p1 = _position.Value + new Vector3(0f, -r, 0f);
                Vector3 p2 = _position.Value + new Vector3(0f, r, 0f);
                
                rayCastHit = Physics.CapsuleCast(p1, p2, r, _direction.Value, out hitInfo, _maxDistance.Value);
            }

            return rayCastHit;
        }
        
        private void InteractEnter(AtomicObject atomicObject)
        {
            atomicObject.InvokeAction("PassiveInteractEnterAction");
        }

        private void InteractStay(AtomicObject atomicObject, Vector3 hitPoint, Vector3 hitNormal)
        {
        }

        private void InteractExit(AtomicObject atomicObject)
        {
            atomicObject.InvokeAction("PassiveInteractExitAction");
        }
    }
}
