using System.Collections.Generic;

/// <summary>
/// A set that keeps its items in an order which can be changed; membership tests are O(1).
/// </summary>
public class OrderedHashSet<T>
{
    private readonly LinkedList<T> m_order = new LinkedList<T>();
    private readonly Dictionary<T, LinkedListNode<T>> m_nodes = new Dictionary<T, LinkedListNode<T>>();

    /// <summary>
    /// The last item in order, default when empty.
    /// </summary>
    public T LastItem => m_order.Last != null ? m_order.Last.Value : default(T);

    /// <summary>
    /// The first item in order, default when empty.
    /// </summary>
    public T FirstItem => m_order.First != null ? m_order.First.Value : default(T);

    /// <summary>
    /// Adds the item at the end; false when it is already present.
    /// </summary>
    public bool Add(T item)
    {
        if (m_nodes.ContainsKey(item))
        {
            return false;
        }
        m_nodes.Add(item, m_order.AddLast(item));
        return true;
    }

    public bool Remove(T item)
    {
        if (!m_nodes.Remove(item, out var node))
        {
            return false;
        }
        m_order.Remove(node);
        return true;
    }

    /// <summary>
    /// Moves item just before other; nothing happens unless both are present.
    /// </summary>
    public void MoveBefore(T item, T other)
    {
        if (m_nodes.TryGetValue(item, out var node) && m_nodes.TryGetValue(other, out var otherNode) && node != otherNode)
        {
            m_order.Remove(node);
            m_order.AddBefore(otherNode, node);
        }
    }

    /// <summary>
    /// Moves item just after other; nothing happens unless both are present.
    /// </summary>
    public void MoveAfter(T item, T other)
    {
        if (m_nodes.TryGetValue(item, out var node) && m_nodes.TryGetValue(other, out var otherNode) && node != otherNode)
        {
            m_order.Remove(node);
            m_order.AddAfter(otherNode, node);
        }
    }

    public void MoveFirst(T item)
    {
        if (m_nodes.TryGetValue(item, out var node))
        {
            m_order.Remove(node);
            m_order.AddFirst(node);
        }
    }

    public void MoveLast(T item)
    {
        if (m_nodes.TryGetValue(item, out var node))
        {
            m_order.Remove(node);
            m_order.AddLast(node);
        }
    }

    public LinkedList<T>.Enumerator GetEnumerator()
    {
        return m_order.GetEnumerator();
    }

    /// <summary>
    /// Read-only view of the set.
    /// </summary>
    public readonly struct Reader
    {
        private readonly OrderedHashSet<T> m_set;

        public Reader(OrderedHashSet<T> set)
        {
            m_set = set;
        }

        public T First => m_set.FirstItem;

        public LinkedList<T>.Enumerator GetEnumerator()
        {
            return m_set.GetEnumerator();
        }
    }
}
