using System;
using System.Collections.Generic;
using UnityEngine;

public static class PhysicsExtensions
{
    /// <summary>Colliders found by OverlapSphere in a pooled buffer; Dispose returns the buffer.</summary>
    public struct ColliderSet : IDisposable
    {
        private Collider[] m_buffer;
        private int m_count;

        public ColliderSet(Collider[] buffer, int count)
        {
            m_buffer = buffer;
            m_count = count;
        }

        public ArraySegment<Collider>.Enumerator GetEnumerator() => new ArraySegment<Collider>(m_buffer, 0, m_count).GetEnumerator();

        public void Dispose()
        {
            if (m_buffer == null)
            {
                return;
            }
            Array.Clear(m_buffer, 0, m_count);
            s_pool.Add(m_buffer);
            m_buffer = null;
            m_count = 0;
        }
    }

    private static readonly List<Collider[]> s_pool = new List<Collider[]>();

    /// <summary>Index of the nearest hit whose collider is not on self or below it; -1 when there is none.</summary>
    public static int FilterClosest(RaycastHit[] hits, int count, Transform self)
    {
        var result = -1;
        for (var i = 0; i < count; i++)
        {
            if (hits[i].collider.transform.IsChildOf(self))
            {
                continue;
            }
            if (result < 0 || hits[i].distance < hits[result].distance)
            {
                result = i;
            }
        }
        return result;
    }

    /// <summary>At most maxHits colliders touching the sphere; dispose the result to return its buffer.</summary>
    public static ColliderSet OverlapSphere(this PhysicsScene scene, Vector3 position, float radius, int maxHits, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
    {
        var buffer = RentBuffer(maxHits);
        var count = scene.OverlapSphere(position, radius, buffer, layerMask, queryTriggerInteraction);
        return new ColliderSet(buffer, count);
    }

    private static Collider[] RentBuffer(int length)
    {
        var index = s_pool.FindIndex(buffer => buffer.Length == length);
        if (index < 0)
        {
            return new Collider[length];
        }
        var result = s_pool[index];
        s_pool.RemoveAt(index);
        return result;
    }
}
