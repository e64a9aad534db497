// Stand-in for the Unity engine's TransformAccessArray: a handle to a list of Transforms with a capacity; copies share it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Jobs
{
    public struct TransformAccessArray : IDisposable
    {
        private List<Transform> m_Transforms;

        public TransformAccessArray(int capacity)
        {
            m_Transforms = new List<Transform>(capacity);
        }

        public int capacity
        {
            get { return m_Transforms.Capacity; }
            set { m_Transforms.Capacity = value; }
        }

        public int length => m_Transforms.Count;

        public Transform this[int index]
        {
            get { return m_Transforms[index]; }
            set { m_Transforms[index] = value; }
        }

        public void Add(Transform transform)
        {
            m_Transforms.Add(transform);
        }

        public void RemoveAtSwapBack(int index)
        {
            int last = m_Transforms.Count - 1;
            m_Transforms[index] = m_Transforms[last];
            m_Transforms.RemoveAt(last);
        }

        public void Dispose()
        {
            m_Transforms = null;
        }
    }
}
