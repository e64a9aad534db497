// Stand-in for the Unity engine's UnityEngine.AvatarBuilder: builds an avatar holding the human description.
namespace UnityEngine
{
    public static class AvatarBuilder
    {
        public static Avatar BuildHumanAvatar(GameObject go, HumanDescription humanDescription)
        {
            return new Avatar { name = go.name, humanDescription = humanDescription };
        }
    }
}
