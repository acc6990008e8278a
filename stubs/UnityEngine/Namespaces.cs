// Stand-in for two Unity namespaces that game scripts open with `using` but call nothing from:
// UnityEngine.EventSystems and UnityEngine.SocialPlatforms.Impl. One type each makes the namespace.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class Leaderboard { }
}
