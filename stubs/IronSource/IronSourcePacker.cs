// Stand-in for the IRONSOURCE_PACKER namespace that AdsManager imports; nothing in it is called.
namespace IRONSOURCE_PACKER
{
    internal static class IronSourcePacker { }
}
