using Atomic.Extensions;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    /// <summary>
    /// Writes the input direction, as seen from each bound, living target, into that target's
    /// rotate variable each frame. Targets are added, removed and bound as in MoveController.
    /// </summary>
    public class RotateController : MoveController
    {
        /// <summary>
        /// The item's direction variable is bound to the target's "RotateDirection".
        /// </summary>
        public override void ReInitTargetList()
        {
            foreach (var targetListItem in targetList)
            {
                targetListItem.moveDirection = targetListItem.target.GetVariable<Vector3>("RotateDirection");
                targetListItem.isAlive = targetListItem.target.GetValue<bool>("IsAlive");
            }
        }

        /// <summary>
        /// Replaces MoveController's update: the direction depends on the target's position when
        /// the input aims at a point.
        /// </summary>
        private void Update()
        {
            foreach (var targetListItem in targetList)
            {
                if (targetListItem.moveDirection is null || targetListItem.isAlive is null ||
                    !targetListItem.isAlive.Value)
                {
                    continue;
                }

                var direction = moveInput.GetDirection(targetListItem.target.transform.position);

                // Turned by the camera's yaw, as MoveController turns the move direction.
                if (moveAsCameraRotationByY)
                {
                    direction = direction.InputRotate(
                        mainCamera.transform.eulerAngles.y.CreateY());
                }

                targetListItem.moveDirection.Value = direction;
            }
        }
    }
}
