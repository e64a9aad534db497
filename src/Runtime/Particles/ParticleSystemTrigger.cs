using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystemTrigger : MonoBehaviour
    {
        public LayerMask ColliderMask = -1;
        public bool IncludeTriggers = true;
        public bool IncludeColliders;
        public int MaxTriggerCount = -1;
        public ParticleSystem[] ParticleSystems;
        public int TriggerStartIndex;

        [Display(22)] public ListReader<Collider> ActiveTriggers => m_activeTriggers;

        private List<Collider> m_activeTriggers = new List<Collider>(8);

        public virtual bool IsTrigger(Collider collider)
        {
            return (collider.isTrigger ? IncludeTriggers : IncludeColliders) &&
                   (1 << collider.gameObject.layer & ColliderMask) != 0;
        }

        private void OnDisable()
        {
            m_activeTriggers.Clear();
            RefreshTriggers();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (IsTrigger(other) && !m_activeTriggers.Contains(other))
            {
                m_activeTriggers.Add(other);
                RefreshTriggers();
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (m_activeTriggers.Remove(other))
                RefreshTriggers();
        }

        private void RefreshTriggers()
        {
            if (ParticleSystems == null || ParticleSystems.Length == 0)
                return;

            foreach (var system in ParticleSystems)
            {
                if (system != null)
                    SetTriggers(system, m_activeTriggers, TriggerStartIndex, MaxTriggerCount);
            }
        }

        private static void SetTriggers(ParticleSystem system, ListReader<Collider> triggers, int startIndex,
            int maxCount)
        {
            maxCount = maxCount >= 0 ? Math.Min(maxCount, triggers.Count) : triggers.Count;

            for (int i = 0; i < maxCount; ++i)
                system.trigger.SetCollider(startIndex + i, triggers[i]);
        }
    }
}
