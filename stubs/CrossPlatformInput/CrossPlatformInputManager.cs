// Stand-in for Unity Standard Assets' CrossPlatformInput: SBRPopup only imports the namespace and
// calls none of its members, so the namespace holds just its manager class, empty.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager { }
}
