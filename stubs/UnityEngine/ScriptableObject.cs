// Stand-in for the Unity engine: ScriptableObject; a bundle file "<name>.<TypeName>" holds one as
// JSON.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }
}
