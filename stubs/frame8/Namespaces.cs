// Stand-in for the ScrollRectItemsAdapter (SRIA) library's namespace that src imports but takes nothing from.
namespace frame8.Logic.Misc.Visual.UI.MonoBehaviours
{
    // A referenced assembly's namespace exists only through a type declared in it.
    internal static class Placeholder { }
}
