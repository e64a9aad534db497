// Stand-in for the Unity engine's UnityEngine.PhysicsSceneExtensions: only the members that src/ calls.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PhysicsSceneExtensions
    {
        public static PhysicsScene GetPhysicsScene(this Scene scene) => new PhysicsScene(scene);
    }
}
