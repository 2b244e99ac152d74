// Stand-in for UnityEngine.Animator (Unity animation): keeps bool parameters and logs triggers; no clips play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        // Unity binds an animator while its object is active and it is enabled.
        public bool isInitialized => isActiveAndEnabled;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            Debug.Log("[anim] " + gameObject.name + " " + name + " = " + value);
        }

        public void SetTrigger(string name)
        {
            Debug.Log("[anim] " + gameObject.name + " trigger " + name);
        }
    }
}
