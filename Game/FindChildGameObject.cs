using UnityEngine;

public static class FindChildGameObject
{
    /// <summary>
    /// The first descendant with that name, searched depth first, inactive ones included; null if
    /// there is none.
    /// </summary>
    public static Transform FindChildRecursively(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindChildRecursively(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
