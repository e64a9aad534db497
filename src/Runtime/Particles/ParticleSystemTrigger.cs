/*
 * Tracks colliders inside this object's trigger volume that pass a layer and collider-type filter,
 * and writes them into the trigger-module collider slots of each listed particle system. Enter,
 * exit and disable each update the active list and then call RefreshTriggers. RefreshTriggers
 * writes the colliders starting at TriggerStartIndex and clears slots left over from the previous
 * write, whose count is remembered in m_writtenCount.
 */
using Rock.Unity;
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystemTrigger : MonoBehaviour
    {
        public LayerMask ColliderMask = -1;
        public bool IncludeTriggers = true;
        public bool IncludeColliders;
        /// <summary>
        /// A negative value means no limit; otherwise at most this many colliders are written.
        /// </summary>
        public int MaxTriggerCount = -1;
        public ParticleSystem[] ParticleSystems;
        public int TriggerStartIndex;

        [Display(22)] public ListReader<Collider> ActiveTriggers => m_activeTriggers;

        private List<Collider> m_activeTriggers = new List<Collider>(8);
        private int m_writtenCount;

        public virtual bool IsTrigger(Collider collider)
        {
            // isTrigger chooses which include flag applies. The layer test checks the collider's
            // layer bit: layer 8 gives 1 << 8 = 256, which is accepted if the mask has bit 256
            // set. The default mask of -1 has every bit set.
            return (collider.isTrigger ? IncludeTriggers : IncludeColliders) &&
                   (1 << collider.gameObject.layer & ColliderMask) != 0;
        }

        private void OnDisable()
        {
            // Clearing before refreshing sets every slot written earlier to null.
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

            int writtenCount = m_writtenCount;
            foreach (var system in ParticleSystems)
            {
                if (system != null)
                    writtenCount = SetTriggers(system, m_activeTriggers, TriggerStartIndex, MaxTriggerCount, m_writtenCount);
            }
            m_writtenCount = writtenCount;
        }

        private static int SetTriggers(ParticleSystem system, ListReader<Collider> triggers, int startIndex,
            int maxCount, int writtenCount)
        {
            // For example, if the previous write covered 3 slots and now 1 collider is active with
            // no limit, slot start+0 gets that collider, slots start+1 and start+2 are set to
            // null, and 1 is returned as the new written count.
            maxCount = maxCount >= 0 ? Math.Min(maxCount, triggers.Count) : triggers.Count;

            for (int i = 0; i < maxCount; ++i)
                system.trigger.SetCollider(startIndex + i, triggers[i]);
            for (int i = maxCount; i < writtenCount; ++i)
                system.trigger.SetCollider(startIndex + i, null);
            return maxCount;
        }
    }
}
