using System;

namespace UnityEngine
{
    public static partial class UnityObjectExtensions
    {
        /// <summary>
        /// Checks if an object is enabled and active 
        /// </summary>
        /// <param name="obj"> Any <see cref="UnityEngine.Object"/> that is considerd active when enabled. </param>
        public static bool GetActive(this UnityEngine.Object obj)
        {
            if (obj.TryCast(out GameObject go))
            {
                // special case
                return go.activeSelf;
            }
            if (obj.TryCast(out Behaviour behaviour))
            {
                return behaviour.enabled;
            }
            if (obj.TryCast(out Renderer meshRender))
            {
                return meshRender.enabled;
            }
            if (obj.TryCast(out Collider collider))
            {
                return collider.enabled;
            }
            if (obj.TryCast(out ParticleSystem particleSystem))
            {
                return particleSystem.emission.enabled;
            }
            return false;
        }

        /// <summary>
        /// Sets the activity of an object,
        /// calls the appropriate function based on the type of the object.
        /// </summary>
        /// <param name="obj"> Any <see cref="UnityEngine.Object"/> that is considerd active when enabled. </param>
        /// <param name="isActive"> A bool indicating whether to enable or disable the object. </param>
        public static void SetActive(this UnityEngine.Object obj, bool isActive)
        {
            if (obj == null)
            {
                return;
            }

            if (obj.TryCast(out GameObject go))
            {
                // special case
                go.SetActive(isActive);
            }
            else if (obj.TryCast(out Behaviour behaviour))
            {
                behaviour.enabled = isActive;
            }
            else if (obj.TryCast(out Renderer meshRend))
            {
                meshRend.enabled = isActive;
            }
            else if (obj.TryCast(out Collider collider))
            {
                collider.enabled = isActive;
            }
            else if (obj.TryCast(out ParticleSystem particleSys))
            {
                ParticleSystem.EmissionModule emission = particleSys.emission;
                emission.enabled = isActive;
            }
            else
            {
                Debug.LogError($"SetActive failed on {obj.name} of type {obj.GetType()}", obj);
            }
        }

        public static void SetActive(this ReadOnlySpan<UnityEngine.Object> objects, bool isActive)
        {
            foreach (UnityEngine.Object obj in objects)
            {
                SetActive(obj, isActive);
            }
        }
    }
}
