/*
 * Feeds the input direction into the MoveDirection variable of every bound, living target each
 * frame, optionally turning it by the camera's yaw first. Each target is held as an item whose
 * variable and life value stay null from AddTarget until ReInitTargetList binds them. Awake adds
 * the serialized targets and Start binds them, so any target added later needs an explicit
 * ReInitTargetList call.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    public class MoveController : BaseMoveController
    {
        protected readonly List<TargetListItem> targetList = new List<TargetListItem>();

        protected class TargetListItem
        {
            public AtomicObject target;
            public IAtomicValue<bool> isAlive;
            public IAtomicVariable<Vector3> moveDirection;
        }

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
                targetList.Remove(removeItem);
            }
        }

        public void Awake()
        {
            // An unassigned camera falls back to Camera.main, which Update dereferences whenever
            // moveAsCameraRotationByY is on.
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
                targetListItem.isAlive = targetListItem.target.GetValue<bool>("IsAlive");
            }
        }

        private void Start()
        {
            ReInitTargetList();
        }

        private void Update()
        {
            if (targetList.Count == 0)
            {
                return;
            }

            // Read once per frame and shared by all targets, so every target gets the same
            // direction.
            var direction = moveInput.GetDirection();

            if (moveAsCameraRotationByY)
            {
                // The camera's Y euler angle goes through CreateY and InputRotate; with the option
                // off, the raw input direction is used.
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

                // Written every frame, so a target keeps no old direction: whatever GetDirection
                // returns this frame replaces it.
                targetListItem.moveDirection.Value = direction;
            }
        }
    }
}
