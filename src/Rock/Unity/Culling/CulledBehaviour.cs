/*
 * Abstract MonoBehaviour whose subclasses receive each visibility change as a bool.
 */
using UnityEngine;

namespace Rock.Unity.Culling
{
    public abstract class CulledBehaviour : MonoBehaviour
    {
        public abstract void OnVisibilityChanged(bool isVisible);
    }
}
