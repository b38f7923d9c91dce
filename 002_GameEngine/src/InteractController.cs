/*
 * Fires an interact action on every bound, living target on the frame the interact button goes
 * down. Targets enter as bare items through AddTarget, either from the serialized array in Awake
 * or from outside later. They get their action and life value only when ReInitTargetList runs, and
 * Start does this once for the Awake targets. Items that are still unbound, or whose lookups came
 * back null, are skipped in Update.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    public class InteractController : BaseController
    {
        [SerializeField] private InputButton interactInput;

        /// <summary>
        /// Item order follows the AddTarget calls; a target added twice has two items and is
        /// invoked twice per press once both are bound.
        /// </summary>
        private readonly List<TargetListItem> _targetList = new List<TargetListItem>();
        
        private class TargetListItem
        {
            public AtomicObject target;
            public IAtomicValue<bool> isAlive;
            public IAtomicAction interactAction;
        }

        public override void AddTarget(AtomicObject newTarget)
        {
            _targetList.Add(
                new TargetListItem
                {
                    target = newTarget,
                    interactAction = null,
                    isAlive = null
                });
        }

        /// <summary>
        /// Matches with == and removes only the first matching item, so each duplicate needs its
        /// own call; a target that is not in the list is ignored.
        /// </summary>
        public override void RemoveTarget(AtomicObject removeTarget)
        {
            TargetListItem removeItem = null;
            foreach (var targetListItem in _targetList)
            {
                if (targetListItem.target == removeTarget)
                {
                    removeItem = targetListItem;
                    break;
                }
            }

            if (removeItem is not null)
            {
                _targetList.Remove(removeItem);
            }
        }

        /// <summary>
        /// Rebinds every item, not just new ones, so calling it after each AddTarget also refreshes
        /// the bindings of older items.
        /// </summary>
        public override void ReInitTargetList()
        {
            foreach (var targetListItem in _targetList)
            {
                targetListItem.interactAction = targetListItem.target.GetAction("ActiveInteractAction");
                targetListItem.isAlive = targetListItem.target.GetValue<bool>("IsAlive");
            }
        }

        public void Awake()
        {
            foreach (var target in targets)
            {
                AddTarget(target);
            }
        }

        private void Start()
        {
            ReInitTargetList();
        }

        private void Update()
        {
            // With no targets, the button is not even polled.
            if (_targetList.Count == 0)
            {
                return;
            }

            if (interactInput.GetPressDown())
            {
                foreach (var targetListItem in _targetList)
                {
                    if (targetListItem.interactAction is null || targetListItem.isAlive is null ||
                        !targetListItem.isAlive.Value)
                    {
                        continue;
                    }

                    targetListItem.interactAction.Invoke();
                }
            }
        }
    }
}
