/// <summary>
/// A tree of integer nodes (ids 0, 1, ... in order of addition) with pre-order and post-order traversal.
/// Children are visited in insertion order; several roots are visited in insertion order too.
/// </summary>
public class Tree
{
    private int[] m_parent;
    private int[] m_firstChild;
    private int[] m_lastChild;
    private int[] m_nextSibling;
    private int m_count;
    private int m_firstRoot;
    private int m_lastRoot;

    public Tree(int capacity)
    {
        m_parent = new int[capacity];
        m_firstChild = new int[capacity];
        m_lastChild = new int[capacity];
        m_nextSibling = new int[capacity];
        Clear();
    }

    public int Count => m_count;

    public void Clear()
    {
        m_count = 0;
        m_firstRoot = -1;
        m_lastRoot = -1;
    }

    /// <summary>
    /// Adds a node under parent (-1 for a root) and returns its id.
    /// </summary>
    public int AddNode(int parent)
    {
        int node = m_count;
        ArrayHelper.EnsureCapacity(ref m_parent, node + 1);
        ArrayHelper.EnsureCapacity(ref m_firstChild, node + 1);
        ArrayHelper.EnsureCapacity(ref m_lastChild, node + 1);
        ArrayHelper.EnsureCapacity(ref m_nextSibling, node + 1);
        m_count++;

        m_parent[node] = parent;
        m_firstChild[node] = -1;
        m_lastChild[node] = -1;
        m_nextSibling[node] = -1;

        if (parent < 0)
        {
            if (m_lastRoot < 0)
            {
                m_firstRoot = node;
            }
            else
            {
                m_nextSibling[m_lastRoot] = node;
            }
            m_lastRoot = node;
        }
        else
        {
            if (m_lastChild[parent] < 0)
            {
                m_firstChild[parent] = node;
            }
            else
            {
                m_nextSibling[m_lastChild[parent]] = node;
            }
            m_lastChild[parent] = node;
        }
        return node;
    }

    public int GetParent(int node)
    {
        return m_parent[node];
    }

    /// <summary>
    /// First node in pre-order, or -1 when empty.
    /// </summary>
    public int TraversePreOrder()
    {
        return m_firstRoot;
    }

    /// <summary>
    /// The node after node in pre-order, or -1 at the end.
    /// </summary>
    public int TraversePreOrder(int node)
    {
        if (m_firstChild[node] >= 0)
        {
            return m_firstChild[node];
        }
        while (node >= 0)
        {
            if (m_nextSibling[node] >= 0)
            {
                return m_nextSibling[node];
            }
            node = m_parent[node];
        }
        return -1;
    }

    /// <summary>
    /// First node in post-order (the deepest first descendant), or -1 when empty.
    /// </summary>
    public int TraversePostOrder()
    {
        return m_firstRoot < 0 ? -1 : FirstLeaf(m_firstRoot);
    }

    /// <summary>
    /// The node after node in post-order, or -1 at the end (after the last root).
    /// </summary>
    public int TraversePostOrder(int node)
    {
        if (m_nextSibling[node] >= 0)
        {
            return FirstLeaf(m_nextSibling[node]);
        }
        return m_parent[node];
    }

    private int FirstLeaf(int node)
    {
        while (m_firstChild[node] >= 0)
        {
            node = m_firstChild[node];
        }
        return node;
    }
}
