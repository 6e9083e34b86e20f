// Stand-in for the Unity engine: UnityEngine.Object, with Unity's null comparison for destroyed objects,
// Instantiate (a clone named "X(Clone)"), Destroy at the end of the frame and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, false, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Clone(original, parent, false, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Clone(original, parent, worldPositionStays, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, true, Tuple.Create(position, rotation));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, true, Tuple.Create(position, rotation));
        }

        public static void Destroy(Object obj)
        {
            if ((object)obj != null) Engine.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        /// <summary>
        /// Clones the whole hierarchy with its components. Serialized fields (public or
        /// [SerializeField]) are copied, and references into the original hierarchy point at the
        /// clone's own objects; the rest keep their initial values, as in Unity.
        /// </summary>
        private static Object Clone(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> placement)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var created = new List<Component>();
            GameObject clone = CloneObject(source, map, created);
            clone.name = source.name + "(Clone)";
            foreach (Component component in created)
            {
                CopyFields(component.original, component, map);
            }
            if (placement != null)
            {
                clone.transform.position = placement.Item1;
                clone.transform.rotation = placement.Item2;
            }
            if (parent != null) clone.transform.SetParent(parent, worldSpace);
            Engine.Wake(created);
            return map[original];
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map, List<Component> created)
        {
            var clone = new GameObject(source.name);
            clone.activeSelfValue = source.activeSelfValue;
            clone.tag = source.tag;
            map[source] = clone;
            Transform from = source.transform, to = clone.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            map[from] = to;
            foreach (Component component in source.components)
            {
                if (component is Transform) continue;
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.go = clone;
                copy.original = component;
                clone.components.Add(copy);
                map[component] = copy;
                created.Add(copy);
            }
            foreach (Transform child in from.children)
            {
                GameObject childClone = CloneObject(child.gameObject, map, created);
                childClone.transform.SetParent(to, false);
            }
            return clone;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component) && type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsNotSerialized) continue;
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = field.GetValue(from);
                    Type fieldType = field.FieldType;
                    // Any struct is copied here, unlike Unity, which copies only value types it
                    // can serialize, such as primitives, enums, its own structs and [Serializable]
                    // structs.
                    if (fieldType.IsValueType || fieldType == typeof(string) || typeof(Object).IsAssignableFrom(fieldType))
                    {
                        field.SetValue(to, Remap(value, map));
                    }
                    else if (value is IList list && (fieldType.IsArray || fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>)))
                    {
                        IList copy = fieldType.IsArray ? (IList)Array.CreateInstance(fieldType.GetElementType(), list.Count) : (IList)Activator.CreateInstance(fieldType);
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (fieldType.IsArray) copy[i] = Remap(list[i], map);
                            else copy.Add(Remap(list[i], map));
                        }
                        field.SetValue(to, copy);
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object found;
            if (value is Object unityObject && map.TryGetValue(unityObject, out found)) return found;
            return value;
        }
    }
}
