/*
 * Makes every bound, living target jump on the frame the jump button goes down. AddTarget stores a
 * bare item, whether it comes from the serialized array in Awake or from outside later.
 * ReInitTargetList then looks up that item's JumpAction and IsAlive entries. Start runs it once
 * for the Awake targets, and anything added afterwards stays inert until it is called again.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using Plugins.SystemExt;
using UnityEngine;

namespace Game.Engine
{
    public class JumpController : BaseController
    {
        [SerializeField] private InputButton jumpInput;

        /// <summary>
        /// Order follows the AddTarget calls; a target added twice gets two items and jumps twice
        /// per press once both are bound.
        /// </summary>
        private readonly List<TargetListItem> _targetList = new List<TargetListItem>();
        
        private class TargetListItem
        {
            public AtomicObject target;
            public IAtomicValue<bool> isAlive;
            public IAtomicAction jumpAction;
        }

        public override void AddTarget(AtomicObject newTarget)
        {
            _targetList.Add(
                new TargetListItem
                {
                    target = newTarget,
                    jumpAction = null,
                    isAlive = null
                });
        }

        /// <summary>
        /// Matches with ==; only the first matching item is removed, and a target that is absent
        /// changes nothing.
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
        /// Covers every item, so one call after an AddTarget also refreshes bindings made earlier.
        /// </summary>
        public override void ReInitTargetList()
        {
            foreach (var targetListItem in _targetList)
            {
                targetListItem.jumpAction = targetListItem.target.GetAction("JumpAction");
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
            if (_targetList.Count == 0)
            {
                return;
            }

            if (jumpInput.GetPressDown())
            {
                foreach (var targetListItem in _targetList)
                {
                    // Unbound items and dead targets are passed over without stopping the loop.
                    if (targetListItem.jumpAction is null || targetListItem.isAlive is null ||
                        !targetListItem.isAlive.Value)
                    {
                        continue;
                    }

                    targetListItem.jumpAction.Invoke();
                }
            }
        }
    }
}
