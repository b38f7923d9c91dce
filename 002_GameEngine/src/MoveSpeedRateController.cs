/*
 * Feeds direction to each target per frame like the plain move controller, and also lets a held
 * button add a speed multiplier to each target's SpeedMultiplyExpression. Each item binds three
 * entries in ReInitTargetList: the move direction, the speed expression and the life value. The
 * single multiplierQuickValue instance is appended to every target's expression on press. It is
 * handed to Remove on release or when the target leaves, so press, release and removal stay paired
 * to keep leftover factors out of the expression.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using AtomicExt.Expression;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    public class MoveSpeedRateController : BaseMoveController
    {
        [SerializeField] private InputButton multiplierQuickButton;

        /// <summary>
        /// Default 2; this one instance is what every Append and Remove call receives, for all
        /// targets.
        /// </summary>
        [SerializeField] private AtomicValue<float> multiplierQuickValue = new(2f);
        
        [Get("SpeedMultiplyExpression")]
        private FloatMultiplyExpression speedMultiplyExpression;
        
        protected readonly List<TargetListItem> targetList = new List<TargetListItem>();
        
        protected class TargetListItem
        {
            public AtomicObject target;
            public IAtomicValue<bool> isAlive;
            public IAtomicVariable<Vector3> moveDirection;
            public FloatMultiplyExpression speedMultiplyExpression;
        }

        /// <summary>
        /// The speed expression also stays null here until ReInitTargetList, so a press before
        /// rebinding skips this target.
        /// </summary>
        public override void AddTarget(AtomicObject newTarget)
        {
            targetList.Add(
                new TargetListItem
                {
                    target = newTarget,
                    moveDirection = null,
                    isAlive = null
                });
        }

        /// <summary>
        /// Matches with == and drops only the first matching item.
        /// </summary>
        public override void RemoveTarget(AtomicObject removeTarget)
        {
            TargetListItem removeItem = null;
            foreach (var targetListItem in targetList)
            {
                if (targetListItem.target == removeTarget)
                {
                    removeItem = targetListItem;
                    break;
                }
            }

            if (removeItem is not null)
            {
                // A multiplier appended while the quick button is held leaves with the target.
                removeItem.speedMultiplyExpression?.Remove(multiplierQuickValue);
                targetList.Remove(removeItem);
            }
        }

        public void Awake()
        {
            if (mainCamera == null)
            {
                mainCamera = Camera.main;
            }

            foreach (var target in targets)
            {
                AddTarget(target);
            }
        }

        public override void ReInitTargetList()
        {
            foreach (var targetListItem in targetList)
            {
                targetListItem.moveDirection = targetListItem.target.GetVariable<Vector3>("MoveDirection");
                // Like the move and life bindings, a missing speed expression is skipped in Update.
                targetListItem.speedMultiplyExpression = targetListItem.target.Get<FloatMultiplyExpression>("SpeedMultiplyExpression");
                targetListItem.isAlive = targetListItem.target.GetValue<bool>("IsAlive");
            }
        }

        private void Start()
        {
            ReInitTargetList();
        }

        private void Update()
        {
            // Returning on an empty list also skips the press and release checks for that frame.
            if (targetList.Count == 0)
            {
                return;
            }

            var direction = moveInput.GetDirection();

            // Press and release pair up: the multiplier is appended on press and removed on release,
            // or by RemoveTarget. A target added while the button is held gets it on the next press.
            if (multiplierQuickButton.GetPressDown())
            {
                // Applied to every item with a bound expression, whether or not IsAlive is true,
                // unlike the direction write below.
                foreach (var targetListItem in targetList)
                {
                    targetListItem.speedMultiplyExpression?.Append(multiplierQuickValue);
                }
            }
            else if (multiplierQuickButton.GetPressUp())
            {
                foreach (var targetListItem in targetList)
                {
                    targetListItem.speedMultiplyExpression?.Remove(multiplierQuickValue);
                }
            }
            
            if (moveAsCameraRotationByY)
            {
                // Same camera-yaw turn as the plain move controller; mainCamera falls back to
                // Camera.main in Awake.
                direction = direction.InputRotate(
                    mainCamera.transform.eulerAngles.y.CreateY());
            }

            foreach (var targetListItem in targetList)
            {
                if (targetListItem.moveDirection is null || targetListItem.isAlive is null ||
                    !targetListItem.isAlive.Value)
                {
                    continue;
                }

                // Every live target receives the same direction each frame.
                targetListItem.moveDirection.Value = direction;
            }
        }
    }
}
