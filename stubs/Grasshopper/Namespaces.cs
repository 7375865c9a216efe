// Stand-in for Grasshopper namespaces the project names in `using` lines but takes no type from.
namespace GH_IO.Types { internal static class NamespaceAnchor { } }
namespace Grasshopper.Documentation { internal static class NamespaceAnchor { } }
namespace Grasshopper.GUI.Gradient { internal static class NamespaceAnchor { } }
namespace Grasshopper.Kernel.Geometry { internal static class NamespaceAnchor { } }
namespace Grasshopper.Kernel.Parameters.Hints { internal static class NamespaceAnchor { } }
namespace Grasshopper.Kernel.Types.Transforms { internal static class NamespaceAnchor { } }
namespace Grasshopper.Plugin { internal static class NamespaceAnchor { } }
namespace Grasshopper.Utility { internal static class NamespaceAnchor { } }
