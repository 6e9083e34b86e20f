// Stand-in for the Unity engine: GameObject with its components, tag, activation and Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        private readonly Transform transformValue;

        /// <summary>
        /// Any string is accepted here and compared as is, unlike Unity, which rejects a tag not
        /// defined in the Tag Manager when it is set or compared.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives a plain Transform to
            // objects that are not UI elements.
            transformValue = new RectTransform { go = this };
            components.Add(transformValue);
            isAsset = Engine.buildingAssets > 0;
            if (!isAsset) Engine.roots.Add(this);
        }

        public Transform transform
        {
            get { return transformValue; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool InScene
        {
            get { return !destroyed && !transform.root.gameObject.isAsset; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool wasActive = activeInHierarchy;
            List<MonoBehaviour> wereActive = Engine.Behaviours(this, true).ToList();
            activeSelfValue = value;
            if (!InScene || wasActive == activeInHierarchy) return;
            if (value) Engine.Wake(Engine.Behaviours(this, false).Cast<Component>().ToList());
            else foreach (MonoBehaviour behaviour in wereActive) behaviour.Disable();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type) == null) AddComponent(require.m_Type);
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.go = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                if (Engine.deferred.Count > 0) Engine.deferred.Peek().Add(behaviour);
                else if (InScene && activeInHierarchy) Engine.Wake(new List<Component> { behaviour });
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public Component GetComponentInChildren(Type type)
        {
            return Descendants(this, false).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Descendants(this, includeInactive).SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched too, unlike Unity, whose GetComponentInParent skips
            // inactive objects unless asked to include them.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal static IEnumerable<GameObject> Descendants(GameObject root, bool includeInactive)
        {
            if (!includeInactive && !root.activeInHierarchy) yield break;
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
            {
                foreach (GameObject found in Descendants(child.gameObject, includeInactive)) yield return found;
            }
        }

        /// <summary>
        /// Finds an active object by name, or by a path "a/b/c" that ends at it.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject root in Engine.roots.ToList())
            {
                foreach (GameObject candidate in Descendants(root, false))
                {
                    Transform t = candidate.transform;
                    int i = path.Length - 1;
                    while (i >= 0 && t != null && t.name == path[i])
                    {
                        t = t.parent;
                        i--;
                    }
                    if (i < 0 && (!name.StartsWith("/") || t == null)) return candidate;
                }
            }
            return null;
        }
    }
}
