// Stand-in for the Unity engine's UnityEngine.SocialPlatforms: the achievement types the game
// service interface names (no member of them is called).
namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
    }

    public interface IAchievementDescription
    {
    }
}
