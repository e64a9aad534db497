using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object name comparer that can be used to sort objects.
/// </summary>
public class ObjectNameComparer : IComparer<Object>, IComparer<GameObject>
{
    public static readonly ObjectNameComparer Instance = new();

    int IComparer<Object>.Compare(Object x, Object y)
    {
        return x.name.CompareTo(y.name);
    }

    int IComparer<GameObject>.Compare(GameObject x, GameObject y)
    {
        return x.name.CompareTo(y.name);
    }
}
