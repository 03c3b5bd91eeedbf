// Stand-in for the Unity engine's social platform interface (UnityEngine.SocialPlatforms): the local
// user that a sign-in service reports.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }
}
