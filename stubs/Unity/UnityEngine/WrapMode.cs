// Stand-in for the Unity engine's UnityEngine.WrapMode: how a curve continues past its keys.
namespace UnityEngine
{
    public enum WrapMode
    {
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }
}
