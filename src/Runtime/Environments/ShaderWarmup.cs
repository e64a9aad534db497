/*
 * In player builds, unless the command line contains -nowarm, Awake warms up each listed shader
 * variant collection that is not already warmed up. It logs each collection's name before the
 * warm-up and how long it took afterwards. In the editor nothing is warmed.
 */
using Rock.Unity;
namespace UnityEngine
{
    public class ShaderWarmup : MonoBehaviour
    {
        [NotNull, SerializeField] private ShaderVariantCollection[] m_collections = EmptyArray<ShaderVariantCollection>.Value;

        private void Awake()
        {
            if (!Application.isEditor && !CommandLineArguments.Arguments.Contains("-nowarm"))
            {
                foreach (var collection in m_collections)
                {
                    if (!collection.isWarmedUp)
                    {
                        var timer = TimeOffset.Now;

                        Debug.Log("Warming up " + collection.name);
                        collection.WarmUp();
                        Debug.Log($"Warmed up {collection.name} in: {timer.Elapsed.Seconds:0.0} s");
                    }
                }
            }
        }
    }
}
