/*
 * Spins a blackboard-held transform about its local up axis each update at rotateSpeed degrees per
 * second, logging and skipping the frame when either key is missing.
 */
using AIModule;
using UnityEngine;

namespace Game.Engine
{
    /// <summary>
    /// Механика.
    ///
    /// Цель: Вращение цели с помощью 3D пространства UP (вверх).
    /// </summary>
    [CreateAssetMenu(
        fileName = "RotateTarget",
        menuName = "Config/Game Engine/AI/Mechanics/Transform/New RotateTarget")]
    public sealed class RotateTarget : AIMechanics
    {
        [SerializeField, BlackboardKey]
        private ushort targetKey;

        [SerializeField, BlackboardKey]
        private ushort rotateSpeedKey;
        
        public override void OnUpdate(IBlackboard blackboard, float deltaTime)
        {
            if (blackboard.TryGetObject(targetKey, out Transform target) == false)
            {
                Debug.Log($"Key [ {targetKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                
                return;
            }
            
            if (blackboard.TryGetFloat(rotateSpeedKey, out float rotateSpeed) == false)
            {
                Debug.Log($"Key [ {rotateSpeedKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                
                return;
            }

            // Transform.Rotate with an axis uses local space by default. Example: 90 degrees per
            // second at deltaTime 0.02 turns 1.8 degrees this frame, and a negative speed turns
            // the other way.
            target.Rotate(Vector3.up, rotateSpeed * deltaTime);
        }
    }
}
