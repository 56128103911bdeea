// Stand-in for the Extended WPF Toolkit namespaces that the program imports without using a type of them.
namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xceed.Wpf.Toolkit.Core.Converters
{
    internal static class NamespaceMarker
    {
    }
}
