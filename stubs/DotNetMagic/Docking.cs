// Stand-in for the Crownwood.DotNetMagic.Docking namespace. The wizard imports it (HousingSelectionOnlinePage)
// and uses none of its types; a namespace exists only through a type, so this holds one internal type.
namespace Crownwood.DotNetMagic.Docking
{
    internal static class NamespaceHolder
    {
    }
}
