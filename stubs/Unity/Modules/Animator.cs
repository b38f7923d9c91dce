// Stand-in for the Unity engine: the Animator as a parameter store (no animation runs).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Parameters are kept by their hash, so a name and its StringToHash reach the same one; a trigger is a bool that
    /// stays set (no state machine consumes it). CrossFade records the state it was asked for.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> _integers = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        private int _stateHash;

        /// <summary>Deterministic 32-bit FNV-1a hash of the name.</summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }

            return unchecked((int)hash);
        }

        public float GetFloat(int id)
        {
            return _floats.TryGetValue(id, out float value) ? value : 0f;
        }

        public void SetFloat(int id, float value)
        {
            _floats[id] = value;
        }

        public int GetInteger(int id)
        {
            return _integers.TryGetValue(id, out int value) ? value : 0;
        }

        public void SetInteger(int id, int value)
        {
            _integers[id] = value;
        }

        /// <summary>Reads a bool parameter or a trigger's flag.</summary>
        public bool GetBool(int id)
        {
            return _bools.TryGetValue(id, out bool value) && value;
        }

        public void SetBool(int id, bool value)
        {
            _bools[id] = value;
        }

        public void SetTrigger(int id)
        {
            _bools[id] = true;
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration)
        {
            _stateHash = stateHashName;
        }
    }

    public struct AnimatorStateInfo
    {
    }
}
