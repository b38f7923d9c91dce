/*
 * Creates one state object for each character state and then points each of them at an animator
 * state hash taken from a chosen weapon or class set. InitStates fills a dictionary owned by the
 * caller, keyed by FsmStateEnum, and passes the same fsm, core and anim references to every state.
 * The ReMap methods then walk that same dictionary and call SetDefaultAnimatorStateHashName on
 * each value. Call InitStates first and then any ReMap method; a later ReMap call overwrites the
 * hashes set by an earlier one. The ReMap methods never add or remove entries.
 */
using System.Collections.Generic;

namespace Plugins.PhysicEngine
{
    /// <summary>
    /// Builds and retargets the state objects. Each ReMap method only swaps animator hashes and
    /// keeps the same state instances.
    /// </summary>
    public static class FsmVariants
    {
        /// <summary>
        /// TryAdd keeps any entry already present, so calling this again does not replace existing
        /// states.
        /// </summary>
        public static void InitStates(Dictionary<FsmStateEnum, BaseFsmState> dictionary, AtomicCharacterFsm fsm, AtomicCharacterCore core, AtomicCharacterAnim anim)
        {
            // Every state starts with hash -1 until a ReMap call assigns real animator states.
            dictionary.TryAdd(FsmStateEnum.NoneState, new DefaultNoneState(fsm, core, anim, AnimatorAPI.None));
            // The three shared references plus an initial hash are passed to every constructor, so
            // all eight states act on the same fsm, core and anim objects. Each new state is built
            // before TryAdd runs, so on a repeat call with the key already present, the new object
            // is built and then dropped.
            dictionary.TryAdd(FsmStateEnum.CrouchState, new DefaultCrouchState(fsm, core, anim, AnimatorAPI.None));
            dictionary.TryAdd(FsmStateEnum.WalkState, new DefaultWalkState(fsm, core, anim, AnimatorAPI.None));
            dictionary.TryAdd(FsmStateEnum.RunState, new DefaultRunState(fsm, core, anim, AnimatorAPI.None));
            dictionary.TryAdd(FsmStateEnum.SprintState, new DefaultSprintState(fsm, core, anim, AnimatorAPI.None));
            dictionary.TryAdd(FsmStateEnum.JumpState, new DefaultJumpState(fsm, core, anim, AnimatorAPI.None));
            dictionary.TryAdd(FsmStateEnum.AirState, new DefaultAirState(fsm, core, anim, AnimatorAPI.None));
            // Eight keys are added here, and each ReMap switch below has a case for exactly these
            // eight.
            dictionary.TryAdd(FsmStateEnum.DeathState, new DefaultDeathState(fsm, core, anim, AnimatorAPI.None));
        }

        #region Remap
        /// <summary>
        /// Walk, run and sprint share one blended move state. In the animator, speed comes from the
        /// horizontal velocity float, not from separate clips.
        /// </summary>
        public static void ReMapFsmAnimAsDefault(Dictionary<FsmStateEnum, BaseFsmState> dictionary)
        {
            // Only the values' hash fields change while looping, not the dictionary's keys or
            // entries, so enumerating and updating together does not throw. An empty dictionary
            // does nothing, and a null one throws on enumeration.
            foreach (var keyValuePair in dictionary)
            {
                // There is no default branch, so any key other than the eight handled here keeps
                // whatever hash it had.
                switch (keyValuePair.Key)
                {
                    case FsmStateEnum.NoneState:
                        // NoneState is set back to None on every remap, so it never keeps a hash
                        // from an earlier variant.
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.None);
                        break;
                    case FsmStateEnum.CrouchState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultCrouchState);
                        break;
                    case FsmStateEnum.WalkState:
                        // Walk, run and sprint all get the same hash in this set, so a change
                        // between these three states leaves their target hash unchanged.
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultMoveState);
                        break;
                    case FsmStateEnum.RunState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultMoveState);
                        break;
                    case FsmStateEnum.SprintState:
                        // A key missing from the dictionary is skipped without error, because the
                        // loop only visits entries that exist and never looks up by key.
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultMoveState);
                        break;
                    case FsmStateEnum.JumpState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultJumpState);
                        break;
                    case FsmStateEnum.AirState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultAirState);
                        break;  
                    case FsmStateEnum.DeathState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultDeathState);
                        // Every one of the eight cases assigns a value, so switching to this set
                        // from any other overwrites all earlier hashes. For example, after
                        // Handgun, JumpState goes from HandgunJumpState back to DefaultJumpState.
                        break;
                }
            }
        }
        /// <summary>
        /// Melee one-hand uses its own move and death states but shares the default crouch, jump
        /// and air states.
        /// </summary>
        public static void ReMapFsmAnimAsMeleeOneHand(Dictionary<FsmStateEnum, BaseFsmState> dictionary)
        {
            // The loop and switch follow the same shape as the default remap; only the hash
            // constants chosen per key differ.
            foreach (var keyValuePair in dictionary)
            {
                // As in the default remap, a key outside these cases is left untouched.
                switch (keyValuePair.Key)
                {
                    case FsmStateEnum.NoneState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.None);
                        break;
                    case FsmStateEnum.CrouchState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultCrouchState);
                        break;
                    case FsmStateEnum.WalkState:
                        // The three movement keys share MeleeOneHandMoveState, matching how the
                        // default set collapses them into one move state.
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.MeleeOneHandMoveState);
                        break;
                    case FsmStateEnum.RunState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.MeleeOneHandMoveState);
                        break;
                    case FsmStateEnum.SprintState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.MeleeOneHandMoveState);
                        break;
                    case FsmStateEnum.JumpState:
                        // Jump and air hashes are reset to the default constants, so switching
                        // here from AssaultRifle or Handgun replaces their weapon-specific jump
                        // and air hashes.
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultJumpState);
                        break;
                    case FsmStateEnum.AirState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultAirState);
                        break;
                    case FsmStateEnum.DeathState:
                        // Death uses the melee one-hand hash, so after this call DeathState
                        // differs from the default set while JumpState and AirState match it.
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.MeleeOneHandDeathState);
                        break;
                }
            }
        }
        /// <summary>
        /// Assault rifle has its own move, jump, air and death states; only crouch is shared with
        /// the default set.
        /// </summary>
        public static void ReMapFsmAnimAsAssaultRifle(Dictionary<FsmStateEnum, BaseFsmState> dictionary)
        {
            // Same traversal as the other remaps: one pass, one hash assignment per recognised
            // key, and no entries added or removed.
            foreach (var keyValuePair in dictionary)
            {
                // Keys without a case keep their current hash.
                switch (keyValuePair.Key)
                {
                    case FsmStateEnum.NoneState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.None);
                        break;
                    case FsmStateEnum.CrouchState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultCrouchState);
                        break;
                    case FsmStateEnum.WalkState:
                        // Walk, run and sprint all receive AssaultRifleMoveState.
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.AssaultRifleMoveState);
                        break;
                    case FsmStateEnum.RunState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.AssaultRifleMoveState);
                        break;
                    case FsmStateEnum.SprintState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.AssaultRifleMoveState);
                        break;
                    case FsmStateEnum.JumpState:
                        // Jump and air take rifle-specific hashes here, unlike the melee and mage
                        // sets, which fall back to the default jump and air constants.
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.AssaultRifleJumpState);
                        break;
                    case FsmStateEnum.AirState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.AssaultRifleAirState);
                        break;
                    case FsmStateEnum.DeathState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.AssaultRifleDeathState);
                        break;
                }
            }
        }

        /// <summary>
        /// Handgun has its own move, jump, air and death states; only crouch is shared with the
        /// default set.
        /// </summary>
        public static void ReMapFsmAnimAsHandgun(Dictionary<FsmStateEnum, BaseFsmState> dictionary)
        {
            // Same single pass over the dictionary as the other remaps. The order of entries does
            // not matter, since each key's hash depends only on its own case.
            foreach (var keyValuePair in dictionary)
            {
                // A key with no case here keeps its earlier hash.
                switch (keyValuePair.Key)
                {
                    case FsmStateEnum.NoneState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.None);
                        break;
                    case FsmStateEnum.CrouchState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultCrouchState);
                        break;
                    case FsmStateEnum.WalkState:
                        // The three movement keys share HandgunMoveState.
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.HandgunMoveState);
                        break;
                    case FsmStateEnum.RunState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.HandgunMoveState);
                        break;
                    case FsmStateEnum.SprintState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.HandgunMoveState);
                        break;
                    case FsmStateEnum.JumpState:
                        // Jump and air use handgun-specific hashes, so applying this after the
                        // default set changes six of the eight keys and leaves only None and
                        // crouch as they were.
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.HandgunJumpState);
                        break;
                    case FsmStateEnum.AirState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.HandgunAirState);
                        break;
                    case FsmStateEnum.DeathState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.HandgunDeathState);
                        break;
                }
            }
        }
        /// <summary>
        /// Mage uses its own move and death states but shares the default crouch, jump and air
        /// states.
        /// </summary>
        public static void ReMapFsmAnimAsMage(Dictionary<FsmStateEnum, BaseFsmState> dictionary)
        {
            // Same traversal as the other remaps. Calling this twice in a row produces the same
            // result as calling it once, because each case writes a fixed constant.
            foreach (var keyValuePair in dictionary)
            {
                // Unrecognised keys are skipped and keep their hash.
                switch (keyValuePair.Key)
                {
                    case FsmStateEnum.NoneState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.None);
                        break;
                    case FsmStateEnum.CrouchState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultCrouchState);
                        break;
                    case FsmStateEnum.WalkState:
                        // Walk, run and sprint all receive MageMoveState.
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.MageMoveState);
                        break;
                    case FsmStateEnum.RunState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.MageMoveState);
                        break;
                    case FsmStateEnum.SprintState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.MageMoveState);
                        break;
                    case FsmStateEnum.JumpState:
                        // Jump and air return to the default constants, as in the melee one-hand
                        // set.
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultJumpState);
                        break;
                    case FsmStateEnum.AirState:
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.DefaultAirState);
                        break;
                    case FsmStateEnum.DeathState:
                        // Death gets the mage-specific hash. After this call, four keys (walk,
                        // run, sprint, death) differ from the default set and the other four match
                        // it.
                        keyValuePair.Value.SetDefaultAnimatorStateHashName(AnimatorAPI.MageDeathState);
                        break;
                }
            }
        }
        #endregion
    }
}
