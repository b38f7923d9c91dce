/*
 * Holds a character's input state as atomic variables and actions, each published under a string
 * key through the Get attribute. InputInterface looks up the same entries again from an
 * AtomicObject by those keys, so both sides must use identical strings. AI mechanics such as
 * AcMoveThrowPoints write the move and rotate directions straight into these variables.
 */
using System;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    [Serializable]
    [Is("TypeIsInput")]
    public sealed class InputComponent : IDisposable
    {
        /// <summary>
        /// Starts true; InputInterface reads neither this variable nor the enable and disable
        /// actions.
        /// </summary>
        [Get("InputEnabled", false)]
        public  AtomicVariable<bool> inputEnabled = new AtomicVariable< bool >(true);
        
        /// <summary>
        /// Starts at the zero vector; AcMoveThrowPoints writes a unit direction here, or zero when
        /// movement is off.
        /// </summary>
        [Get("InputMoveDirection", false)]
        public AtomicVariable< Vector3 > inputMoveDirection = new AtomicVariable< Vector3 >();
        
        /// <summary>
        /// AcMoveThrowPoints sets this to the same vector as the move direction, or to zero when
        /// movement is off.
        /// </summary>
        [Get("InputRotateDirection", false)]
        public AtomicVariable< Vector3 > inputRotateDirection = new AtomicVariable< Vector3 >();
        
        [Get("InputEnableAction", false)]
        public AtomicAction inputEnableAction;
        
        [Get("InputDisableAction", false)]
        public AtomicAction inputDisableAction;
        
        [Get("InputJumpAction", false)]
        public AtomicAction inputJumpAction;
        
        [Get("InputCrouchToggleAction", false)]
        public AtomicAction inputCrouchToggleAction;
        
        [Get("InputCrouchAction", false)]
        public AtomicAction inputCrouchAction;
        
        [Get("InputUnCrouchAction", false)]
        public AtomicAction inputUnCrouchAction;

        [Get("InputWalkAction", false)]
        public AtomicAction inputWalkAction;

        [Get("InputUnWalkAction", false)]
        public AtomicAction inputUnWalkAction;
        
        [Get("InputRunAction", false)]
        public AtomicAction inputRunAction;
        
        [Get("InputUnRunAction", false)]
        public AtomicAction inputUnRunAction;
        
        [Get("InputSprintAction", false)]
        public AtomicAction inputSprintAction;
        
        [Get("InputUnSprintAction", false)]
        public AtomicAction inputUnSprintAction;
        
        [Get("InputWeaponSelectAction", false)]
        public AtomicAction inputWeaponSelectAction;

        [Get("InputWeaponAttackAction", false)]
        public AtomicAction inputWeaponAttackAction;
        
        /// <summary>
        /// Does nothing; the actions get no behaviour from this class.
        /// </summary>
        public void Compose()
        {

        }

        /// <summary>
        /// Only the three variables are disposed; the actions are not.
        /// </summary>
        public void Dispose()
        {
            inputMoveDirection.Dispose();
            
            inputRotateDirection.Dispose();
            
            inputEnabled.Dispose();
        }
    }
    
    /// <summary>
    /// Gives code holding an AtomicObject typed access to its input entries, using the same string
    /// keys that InputComponent publishes.
    /// </summary>
    public sealed class InputInterface
    {
        public IAtomicVariable< Vector3 > inputMoveDirection;
        
        public IAtomicVariable< Vector3 > inputRotateDirection;
        
        public IAtomicAction inputJumpAction;
        
        public IAtomicAction inputCrouchToggleAction;
        
        public IAtomicAction inputCrouchAction;
        
        public IAtomicAction inputUnCrouchAction;

        public IAtomicAction inputWalkAction;

        public IAtomicAction inputUnWalkAction;
        
        public IAtomicAction inputRunAction;
        
        public IAtomicAction inputUnRunAction;
        
        public IAtomicAction inputSprintAction;
        
        public IAtomicAction inputUnSprintAction;
        
        public IAtomicAction inputWeaponSelectAction;

        public IAtomicAction inputWeaponAttackAction;
        
        /// <summary>
        /// Each entry is fetched once, here; every field keeps whatever GetVariable or GetAction
        /// returned, and no lookup is repeated later.
        /// </summary>
        public InputInterface(AtomicObject ao)
        {
            inputMoveDirection = ao.GetVariable< Vector3 >("InputMoveDirection");
            
            inputRotateDirection = ao.GetVariable< Vector3 >("InputRotateDirection");
            
            inputJumpAction = ao.GetAction("InputJumpAction");

            inputCrouchToggleAction = ao.GetAction("InputCrouchToggleAction");
            
            inputCrouchAction = ao.GetAction("InputCrouchAction");
            
            inputUnCrouchAction = ao.GetAction("InputUnCrouchAction");

            inputWalkAction = ao.GetAction("InputWalkAction");
            
            inputUnWalkAction = ao.GetAction("InputUnWalkAction");
            
            inputRunAction = ao.GetAction("InputRunAction");
            
            inputUnRunAction = ao.GetAction("InputUnRunAction");
            
            inputSprintAction = ao.GetAction("InputSprintAction");
            
            inputUnSprintAction = ao.GetAction("InputUnSprintAction");
            
            inputWeaponSelectAction = ao.GetAction("InputWeaponSelectAction");

            inputWeaponAttackAction = ao.GetAction("InputWeaponAttackAction");
        }
    }
}
