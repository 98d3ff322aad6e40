// Stand-in for DevExpress.Skins (DevExpress WinForms skinning). Part 047 only imports the namespace and calls
// nothing in it; a namespace is seen from another assembly only through a type it holds, so it holds this one.
namespace DevExpress.Skins
{
    internal static class SkinsNamespace
    {
    }
}
