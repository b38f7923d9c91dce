// Replaces the outside Atomic framework: an atomic object that runs added logics when its owner ticks it.
using System;
using System.Collections.Generic;
using Atomic.Objects;

namespace Atomic.Behaviours
{
    /// <summary>
    /// Has no engine messages of its own: subclasses call Enable, Disable and the On*Update methods from theirs.
    /// Logics may be added or removed while they are being ticked; a logic removed during a tick is not run
    /// after its removal, one added during a tick first runs on the next.
    /// </summary>
    public class AtomicBehaviour : AtomicObject
    {
        private readonly List<ILogic> logics = new List<ILogic>();
        private bool isEnabled;

        public void AddLogic(ILogic logic)
        {
            logics.Add(logic);
            if (isEnabled && logic is IEnable enableLogic)
            {
                enableLogic.Enable();
            }
        }

        public void RemoveLogic(ILogic logic)
        {
            if (logics.Remove(logic) && isEnabled && logic is IDisable disableLogic)
            {
                disableLogic.Disable();
            }
        }

        public void Enable()
        {
            isEnabled = true;
            ForEach<IEnable>(logic => logic.Enable());
        }

        public void Disable()
        {
            isEnabled = false;
            ForEach<IDisable>(logic => logic.Disable());
        }

        public void OnUpdate(float deltaTime)
        {
            ForEach<IUpdate>(logic => logic.OnUpdate(deltaTime));
        }

        public void OnFixedUpdate(float deltaTime)
        {
            ForEach<IFixedUpdate>(logic => logic.OnFixedUpdate(deltaTime));
        }

        public void OnLateUpdate(float deltaTime)
        {
            ForEach<ILateUpdate>(logic => logic.OnLateUpdate(deltaTime));
        }

        // Calls the T logics in order, skipping those removed meanwhile.
        private void ForEach<T>(Action<T> call)
        {
            foreach (var logic in logics.ToArray())
            {
                if (logic is T typed && logics.Contains(logic))
                {
                    call(typed);
                }
            }
        }
    }
}
