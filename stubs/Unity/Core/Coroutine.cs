// Stand-in for the Unity engine: coroutines and the yield instructions that pause them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate
    {
    }

    /// <summary>A running routine of a MonoBehaviour; the player loop resumes it.</summary>
    public sealed class Coroutine
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        private readonly MonoBehaviour m_Owner;
        private readonly IEnumerator m_Routine;
        private object m_Waiting;
        private int m_Frame;
        private long m_FixedStep;
        private float m_ResumeTime;
        private bool m_Stopped;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            s_Running.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal void Stop()
        {
            m_Stopped = true;
            s_Running.Remove(this);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in s_Running.ToArray())
            {
                if (ReferenceEquals(coroutine.m_Owner, owner))
                {
                    coroutine.Stop();
                }
            }
        }

        /// <summary>Resumes, after Update, the routines waiting for a later frame or for their seconds to pass.</summary>
        internal static void ResumeFrame()
        {
            foreach (Coroutine coroutine in s_Running.ToArray())
            {
                // Unlike Unity, which waits for a yielded Coroutine or IEnumerator to finish, this
                // stub resumes any yielded object other than the two wait types here, those
                // included, on the next frame.
                bool due = coroutine.m_Waiting is WaitForSeconds
                    ? Time.time >= coroutine.m_ResumeTime
                    : !(coroutine.m_Waiting is WaitForFixedUpdate);
                if (due && Time.frameCount > coroutine.m_Frame)
                {
                    coroutine.Step();
                }
            }
        }

        /// <summary>Resumes, after a physics step, the routines that yielded WaitForFixedUpdate before it.</summary>
        internal static void ResumeFixed()
        {
            foreach (Coroutine coroutine in s_Running.ToArray())
            {
                if (coroutine.m_Waiting is WaitForFixedUpdate && Time.fixedStepCount > coroutine.m_FixedStep)
                {
                    coroutine.Step();
                }
            }
        }

        internal static void Reset()
        {
            s_Running.Clear();
        }

        private void Step()
        {
            if (m_Stopped)
            {
                return;
            }

            bool running;
            try
            {
                running = m_Routine.MoveNext();
            }
            catch (System.Exception exception)
            {
                // As in Unity: logged, and the coroutine ends.
                Debug.LogError(exception);
                running = false;
            }

            if (!running)
            {
                Stop();
                return;
            }

            m_Waiting = m_Routine.Current;
            m_Frame = Time.frameCount;
            m_FixedStep = Time.fixedStepCount;
            if (m_Waiting is WaitForSeconds wait)
            {
                m_ResumeTime = Time.time + wait.seconds;
            }
        }
    }
}
