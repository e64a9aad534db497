/*
 * Collection that adds data items and returns a Component for each, clears with a token, and sets
 * data in bulk from an enumerator.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IItemCollection<TData>
{
    Component Add(TData data);
    ItemCollectionStorage.Token Clear();
    void SetData<TEnumerator>(TEnumerator enumerator) where TEnumerator : IEnumerator<TData>;
    void Destroy();
}
