/*
 * String key constants for input entries. Each value equals its own identifier through nameof, so
 * a key's text always matches the constant's name. The keys fall into groups: an enabled flag with
 * enable and disable actions, move and rotate directions, and action keys.
 */
namespace AtomicExt.Api
{
    public static class InputAPI
    {
        public const string TypeIsInput = nameof(TypeIsInput);
        
        //Enabler
        public const string InputEnabled = nameof(InputEnabled);
        public const string InputEnableAction = nameof(InputEnableAction);
        public const string InputDisableAction = nameof(InputDisableAction);
        //Locomotion
        public const string InputMoveDirection = nameof(InputMoveDirection);
        public const string InputRotateDirection = nameof(InputRotateDirection);

        //action
        public const string InputJumpAction = nameof(InputJumpAction);
        
        /// <summary>
        /// Crouch has a toggle key as well as separate crouch and uncrouch keys, so a consumer can
        /// use either a single toggle or a pair of actions.
        /// </summary>
        public const string InputCrouchToggleAction = nameof(InputCrouchToggleAction);
        public const string InputCrouchAction = nameof(InputCrouchAction);
        public const string InputUnCrouchAction = nameof(InputUnCrouchAction);
        
        /// <summary>
        /// Walk, run and sprint each come as a start and "Un" key pair, and both keys of a pair
        /// must be used together.
        /// </summary>
        public const string InputWalkAction = nameof(InputWalkAction);
        public const string InputUnWalkAction = nameof(InputUnWalkAction);
        
        public const string InputRunAction = nameof(InputRunAction);
        public const string InputUnRunAction = nameof(InputUnRunAction);
        
        public const string InputSprintAction = nameof(InputSprintAction);
        public const string InputUnSprintAction = nameof(InputUnSprintAction);

        public const string InputWeaponSelectAction = nameof(InputWeaponSelectAction);
        
        public const string InputWeaponAttackAction = nameof(InputWeaponAttackAction);
    }

}
