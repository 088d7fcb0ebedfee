// Stand-in for System.Waf (WPF Application Framework), written from the program's calls.
// The program only names this namespace in a using directive; a namespace exists in an assembly through its types.
namespace System.Waf.Business
{
    internal static class NamespaceMarker
    {
    }
}
