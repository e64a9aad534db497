// Stand-in for the UNet HLAPI UnityEngine.Networking.LogFilter: errors are let through (the default level; nothing changes it).
namespace UnityEngine.Networking
{
    public class LogFilter
    {
        public static bool logError => true;
    }
}
