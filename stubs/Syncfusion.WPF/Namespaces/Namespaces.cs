// Stand-in for the Syncfusion WPF suite (written from the callers in 002): namespaces that 002
// names in using directives and uses nothing from. Each holds one internal type so that it exists.

namespace Syncfusion.Licensing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.Windows.Controls
{
    internal static class NamespaceMarker
    {
    }
}
