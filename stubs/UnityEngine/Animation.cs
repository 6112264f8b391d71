// Stand-in for UnityEngine.Animator (engine): parameters are stored and read back; no animation plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Triggers are bools that stay set until reset, since no transition consumes them.
        // A copy starts with no parameters set.
        [NonSerialized]
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized]
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name)
        {
            bools[name] = true;
        }

        public void ResetTrigger(string name)
        {
            bools[name] = false;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            bools.TryGetValue(name, out value);
            return value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            floats.TryGetValue(name, out value);
            return value;
        }
    }
}
