// Stand-in for Unity's UnityEngine.SocialPlatforms namespace: imported by the code, no member used; one type makes it exist.
namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today = 0 }
}
