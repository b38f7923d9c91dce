/*
 * Holds a list of weapon configs, keeps a runtime copy and an instantiated prefab for each, and
 * lets the character cycle through them or switch to the one tied to a given FSM group state.
 * Equipping moves the weapon object into the named right-hand bone, sets the character's FSM group
 * state, and adds the weapon's own attack condition to this component's attack condition.
 * Unequipping reverses the move and removes the condition. Select and attack requests pass through
 * gated actions that raise events, and the attack event and animator events are relayed to the
 * equipped weapon's WeaponBase. _weaponIndex is the state all of these paths share.
 */
using System.Collections.Generic;
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Extensions;
using AtomicExt.Expression;
using Game.Engine;
using Plugins.SystemExt;
using UnityEngine;

namespace Plugins.PhysicEngine
{
    public sealed class AtomicCharacterWeapon : AtomicBehaviour
    {
        [SerializeField]
        private AtomicCharacter atomicCharacter;
        [SerializeField]
        private Animator animatorRoot;
        /// <summary>
        /// Name of the bone looked up recursively under animatorRoot on every equip; if it is not
        /// found, the weapon object is not moved.
        /// </summary>
        [SerializeField]
        private string rightHandName = "index_02_r";
        [SerializeField]
        private Transform weaponContainer;
        [SerializeField]
        private WeaponConfig[] weaponItems;
        /// <summary>
        /// The runtime pair for one weapon slot: the cloned config and the instantiated prefab,
        /// which is null when the config has no prefab.
        /// </summary>
        private struct DictionaryWeaponItem
        {
            public WeaponConfig weaponConfig;
            public GameObject gameObject;
        }
        public AtomicAction weaponSelectAction;
        public AndExpression weaponSelectCondition;
        public AtomicEvent weaponSelectEvent;
        public AtomicAction weaponAttackAction;
        public AndExpression weaponAttackCondition;
        public AtomicEvent weaponAttackEvent;
        /// <summary>
        /// -1 means no weapon is equipped yet; otherwise it is an index into weaponItems and a key
        /// of _dictionary.
        /// </summary>
        private int _weaponIndex = -1;
        /// <summary>
        /// Keys are positions in weaponItems, so index i here always corresponds to weaponItems[i].
        /// </summary>
        private readonly Dictionary<int, DictionaryWeaponItem>
            _dictionary = new Dictionary<int, DictionaryWeaponItem>();

        #region Monobehaviours

        public override void Compose()
        {
            // Selection runs only when every part of weaponSelectCondition holds; the event then
            // performs the actual switch.
            weaponSelectAction.Compose(
                () =>
                {
                    if (!weaponSelectCondition.Invoke())
                    {
                        return;
                    }

                    weaponSelectEvent.Invoke();
                });

            weaponSelectEvent.Subscribe(() =>
            {
                WeaponSelect();
            });

            // Attack is gated twice: first by weaponAttackCondition here, which includes the
            // equipped weapon's condition, and then again by the weapon's own attackAction.
            weaponAttackAction.Compose(
                () =>
                {
                    if (!weaponAttackCondition.Invoke())
                    {
                        return;
                    }

                    weaponAttackEvent.Invoke();
                });

            weaponAttackEvent.Subscribe(() =>
            {
                // Reads _weaponIndex when the event fires, so the attack always goes to whichever
                // weapon is equipped at that moment.
                WeaponProxyAttack(_weaponIndex);
            });

            base.Compose();
        }

        private void Awake()
        {
            // The dictionary is filled before Compose so the slots exist before any select or
            // attack can run.
            TryInitDictionary();
            Compose();
        }

        private void TryInitDictionary()
        {
            // The guard makes this safe to call from both Awake and SetupGroupFsmStateEnum without
            // instantiating the weapons twice.
            if (_dictionary.Count > 0)
            {
                return;
            }

            for (var i = 0; i < weaponItems.Length; i++)
            {
                // The config is cloned so runtime changes do not touch the asset, and the prefab
                // is created under weaponContainer, where unequipped weapons sit.
                _dictionary.TryAdd(i, new DictionaryWeaponItem()
                {
                    weaponConfig = Instantiate(weaponItems[i]),
                    gameObject = weaponItems[i].prefab
                        ? Instantiate(weaponItems[i].prefab, weaponContainer)
                        : null,
                });
            }
        }

        private void OnDestroy()
        {
            weaponSelectEvent.Dispose();
            weaponAttackEvent.Dispose();
            // Only the cloned configs are destroyed here; the weapon game objects are left to
            // their place in the hierarchy.
            foreach (var item in _dictionary.Values)
            {
                Destroy(item.weaponConfig);
            }
        }

        #endregion

        #region System's methods

        /// <summary>
        /// Equips the first weapon whose config has the given group state; if no config has it, the
        /// current weapon stays in hand.
        /// </summary>
        public void SetupGroupFsmStateEnum(GroupFsmStateEnum value)
        {
            TryInitDictionary();
            var index = -1;
            for (var i = 0; i < weaponItems.Length; i++)
            {
                // The match is made against the original assets in weaponItems, but the cloned
                // config is what Equip reads afterwards.
                if (weaponItems[i].groupFsmState == value)
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                // The weapon in hand is put back first, so its attack condition is removed before
                // the new one is appended.
                if (_weaponIndex >= 0)
                {
                    UnEquip(_weaponIndex);
                }

                _weaponIndex = index;
                Equip(_weaponIndex);
            }
        }

        #endregion
        
        #region Weapon's methods

        /// <summary>
        /// Cycles to the next slot and wraps around. With three weapons the order is -1→0, 0→1,
        /// 1→2, 2→0.
        /// </summary>
        private void WeaponSelect()
        {
            if (_weaponIndex >= 0)
            {
                UnEquip(_weaponIndex);
            }

            _weaponIndex++;
            if (_weaponIndex > weaponItems.Length - 1)
            {
                _weaponIndex = 0;
            }

            Equip(_weaponIndex);
        }
        
        private void Equip(int index)
        {
            if (_dictionary.
                TryGetValue(index, out var dictionaryWeaponItem))
            {
                // The FSM group state is set even when the weapon has no game object or the hand
                // bone is missing.
                atomicCharacter.fsm.groupFsmState.Value = dictionaryWeaponItem.weaponConfig.groupFsmState;
                var rightHand = animatorRoot.transform.FindRecursive(rightHandName);
                if (rightHand && dictionaryWeaponItem.gameObject)
                {
                    dictionaryWeaponItem.gameObject.transform.SetParent(rightHand);
                    // The weapon is snapped to the bone's origin and given the config's angles, so
                    // the grip pose comes from the config, not the prefab.
                    dictionaryWeaponItem.gameObject.transform.localPosition = Vector3.zero;
                    dictionaryWeaponItem.gameObject.transform.localEulerAngles =
                        dictionaryWeaponItem.weaponConfig.localEulerAngles;
                    if (dictionaryWeaponItem.gameObject.
                        TryGetComponent<WeaponBase>(out var weaponBase))
                    {
                        // From here on, the character can attack only while this weapon's own
                        // conditions also hold.
                        weaponAttackCondition.Append(weaponBase.attackCondition);
                    }
                }
            }
        }

        private void UnEquip(int index)
        {
            if (_dictionary.
                TryGetValue(index, out var dictionaryWeaponItem))
            {
                if (dictionaryWeaponItem.gameObject)
                {
                    // Parked under the container with zeroed position and rotation, ready for the
                    // next equip.
                    dictionaryWeaponItem.gameObject.transform.SetParent(weaponContainer);
                    dictionaryWeaponItem.gameObject.transform.localPosition = Vector3.zero;
                    dictionaryWeaponItem.gameObject.transform.localEulerAngles = Vector3.zero;
                    if (dictionaryWeaponItem.gameObject.
                        TryGetComponent<WeaponBase>(out var weaponBase))
                    {
                        // Removes the same condition object that Equip appended, so the
                        // character's attack condition no longer includes this weapon.
                        weaponAttackCondition.Remove(weaponBase.attackCondition);
                    }
                }
            }
        }

        private void WeaponProxyAttack(int index)
        {
            if (_dictionary.
                    TryGetValue(index, out var dictionaryWeaponItem) && dictionaryWeaponItem.gameObject &&
                dictionaryWeaponItem.gameObject.
                    TryGetComponent<WeaponBase>(out var weaponBase))
            {
                // This still passes through the weapon's own attackCondition before its
                // attackEvent fires.
                weaponBase.attackAction.Invoke();
            }
        }

        private void WeaponProxyAnimatorEvent(int index, string eventName)
        {
            if (_dictionary.
                    TryGetValue(index, out var dictionaryWeaponItem) && dictionaryWeaponItem.gameObject &&
                dictionaryWeaponItem.gameObject.
                    TryGetComponent<WeaponBase>(out var weaponBase))
            {
                // Forwards animation markers such as HitBegin or AnimationEnd to the equipped
                // weapon.
                weaponBase.attackAnimationEvent.Invoke(eventName);
            }
        }

        #endregion Weapon's methods

        #region Weapon's animation event

        /// <summary>
        /// Entry point for animator events; with no weapon equipped (index -1) the lookup fails and
        /// nothing happens.
        /// </summary>
        public void AnimatorEvent(string eventName)
        {
            WeaponProxyAnimatorEvent(_weaponIndex, eventName);
        }

        #endregion
    }
}
