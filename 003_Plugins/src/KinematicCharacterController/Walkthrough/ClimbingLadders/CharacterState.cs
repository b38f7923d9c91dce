/*
 * Two state enums for ladder climbing: the character's top-level state and the stage within a
 * climb.
 */
using UnityEngine;

namespace KinematicCharacterController.Walkthrough.ClimbingLadders
{
    public enum CharacterState
    {
        Default,
        Climbing,
    }

    public enum ClimbingState
    {
        Anchoring,
        Climbing,
        DeAnchoring,
    }
}
