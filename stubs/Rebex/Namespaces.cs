// Stand-in for Rebex: the namespaces Rebex.Smtp, Rebex.IO and Rebex.IO.Mime, which this project imports
// but takes no type from. A namespace exists for a referencing project only through a type in it.
namespace Rebex.Smtp { internal static class NamespaceMarker { } }
namespace Rebex.IO { internal static class NamespaceMarker { } }
namespace Rebex.IO.Mime { internal static class NamespaceMarker { } }
