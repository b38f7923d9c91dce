/*
 * Spins every transform in a blackboard-held array about its own local up axis by the same angle
 * each update, at rotateSpeed degrees per second.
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
        fileName = "RotateTargetArrays",
        menuName = "Config/Game Engine/AI/Mechanics/Transform/New RotateTargetArrays")]
    public sealed class RotateTargetArrays : AIMechanics
    {
        [SerializeField, BlackboardKey]
        private ushort targetArrayKey;

        [SerializeField, BlackboardKey]
        private ushort rotateSpeedKey;
        
        public override void OnUpdate(IBlackboard blackboard, float deltaTime)
        {
            if (blackboard.TryGetObject(targetArrayKey, out Transform[] targetArray) == false)
            {
                Debug.Log($"Key [ {targetArrayKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                
                return;
            }

            // An empty array is logged and skipped before the speed is read, so a missing speed
            // key is not reported in that case.
            if (targetArray.Length < 1)
            {
                Debug.Log($"Not insufficient length [ {targetArray.Length} ] in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                    
                return;
            }
            
            if (blackboard.TryGetFloat(rotateSpeedKey, out float rotateSpeed) == false)
            {
                Debug.Log($"Key [ {rotateSpeedKey} ] not found in [ {blackboard.GetType()} ] for [ {GetType()} ]");
                
                return;
            }

            foreach (var target in targetArray)
            {
                // All targets share one angle, turning each in its own local frame. Example: 45
                // degrees per second at deltaTime 0.02 turns each one 0.9 degrees.
                target.Rotate(Vector3.up, rotateSpeed * deltaTime);
            }
        }
    }
}
