/*
 * An asset, created from the editor menu, that holds a character's tuning values: life, speeds,
 * jump height and an infinity-fall value; it is passed to the core section on compose.
 */
using UnityEngine;

namespace Game.Engine
{
    [CreateAssetMenu(
        fileName = "CharacterConfig",
        menuName = "Config/Game Engine/Character/New CharacterConfig")]
    public class CharacterConfig : ScriptableObject
    {
        public int life = 100;

        [Space]
        public float baseSpeed = 3.5f;

        [Space]
        public float rotateSpeed = 12f;

        [Space]
        public float baseJumpHeight = 1.2f;

        public float infinityFall = -20f;
    }
}
