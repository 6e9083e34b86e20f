// Stand-in for the Unity engine: MonoBehaviour, whose messages (Awake, OnEnable, Start, Update, ...)
// the stand-in's frame loop calls, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enabledState;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        internal object Send(string message)
        {
            string key = GetType().AssemblyQualifiedName + "." + message;
            MethodInfo method;
            lock (messages)
            {
                if (!messages.TryGetValue(key, out method))
                {
                    method = FindMethod(message);
                    messages[key] = method;
                }
            }
            try
            {
                return method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, an exception in a message is logged and the frame goes on.
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Deactivating the object stops the coroutines; disabling the script alone does not.
        /// </summary>
        internal void Disable(bool stopCoroutines = true)
        {
            if (stopCoroutines) coroutines.Clear();
            if (!enabledState) return;
            enabledState = false;
            Send("OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            if (coroutine.finished) coroutines.Remove(coroutine);
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)FindMethod(methodName).Invoke(this, null));
        }

        /// <summary>
        /// The most derived method of that name taking no argument, private ones of base classes too.
        /// </summary>
        private MethodInfo FindMethod(string name)
        {
            MethodInfo method = null;
            for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            return method;
        }
    }
}
