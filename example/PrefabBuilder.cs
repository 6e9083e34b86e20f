using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what a prefab or a scene object of the built game would hold: an object with its scripts,
/// and for each serialized field of those scripts that is left empty, a child named after the field
/// (first letter upper case) holding what the field takes. Fields hidden from the inspector are
/// set by the code, so they are left alone.
/// </summary>
public static class PrefabBuilder
{
    /// <summary>
    /// arrays gives the length of array fields, as "inputFields=5"; other arrays stay empty.
    /// </summary>
    public static GameObject Build(string name, Type[] components, params string[] arrays)
    {
        var root = new GameObject(name);
        foreach (Type type in components) root.AddComponent(type);
        Fill(root, arrays);
        return root;
    }

    public static void Fill(GameObject root, params string[] arrays)
    {
        Dictionary<string, int> lengths = arrays.ToDictionary(a => a.Split('=')[0], a => int.Parse(a.Split('=')[1]));
        foreach (MonoBehaviour script in root.GetComponents<MonoBehaviour>())
        {
            foreach (FieldInfo field in Fields(script.GetType()))
            {
                Type type = field.FieldType;
                string childName = char.ToUpper(field.Name[0]) + field.Name.Substring(1);
                if (type.IsArray && Makes(type.GetElementType()) && field.GetValue(script) == null)
                {
                    int length;
                    lengths.TryGetValue(field.Name, out length);
                    Array items = Array.CreateInstance(type.GetElementType(), length);
                    for (int i = 0; i < length; i++) items.SetValue(Make(type.GetElementType(), root.transform, childName + i), i);
                    field.SetValue(script, items);
                }
                else if (Makes(type) && (field.GetValue(script) as UnityEngine.Object) == null)
                {
                    field.SetValue(script, Make(type, root.transform, childName));
                }
            }
        }
    }

    private static IEnumerable<FieldInfo> Fields(Type type)
    {
        for (; type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(HideInInspector))) yield return field;
            }
        }
    }

    private static bool Makes(Type type)
    {
        return type == typeof(GameObject) || type == typeof(Sprite) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract;
    }

    private static object Make(Type type, Transform parent, string name)
    {
        if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        GameObject child = Child(parent, name);
        if (type == typeof(GameObject)) return child;
        if (type == typeof(Transform) || type == typeof(RectTransform)) return child.transform;
        return Widget(child, type);
    }

    /// <summary>
    /// Adds the component; a control also gets its Image and a child Text, as Unity's UI controls
    /// come.
    /// </summary>
    public static Component Widget(GameObject target, Type type)
    {
        Component component = target.AddComponent(type);
        if (component is Selectable)
        {
            target.AddComponent<Image>();
            Child(target.transform, "Text").AddComponent<Text>();
        }
        return component;
    }

    public static GameObject Child(Transform parent, string name, params Type[] components)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent, false);
        foreach (Type type in components) Widget(child, type);
        return child;
    }

    public static T Get<T>(object target, string fieldName)
    {
        return (T)FindField(target.GetType(), fieldName).GetValue(target);
    }

    public static void Set(object target, string fieldName, object value)
    {
        FindField(target.GetType(), fieldName).SetValue(target, value);
    }

    private static FieldInfo FindField(Type type, string fieldName)
    {
        for (; type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (field != null) return field;
        }
        throw new MissingFieldException(fieldName);
    }
}
