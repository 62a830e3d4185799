// Stand-in for FullSerializer's namespace: src only imports it (AdsManager.cs) and calls nothing.
namespace FullSerializer
{
    // A referenced assembly's namespace exists only through a type declared in it.
    internal static class Placeholder { }
}
