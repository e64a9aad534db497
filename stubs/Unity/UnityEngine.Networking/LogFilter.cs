// Stand-in for the UNet HLAPI UnityEngine.Networking.LogFilter: the networking log level and what it lets through.
namespace UnityEngine.Networking
{
    public class LogFilter
    {
        public const int Info = 2;
        public const int Error = 4;

        public static int currentLogLevel = Info;

        public static bool logError => currentLogLevel <= Error;
    }
}
