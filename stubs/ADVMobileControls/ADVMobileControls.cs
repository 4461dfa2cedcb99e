// Stand-in for ADV mobile controls, which the game imports but takes nothing from: the namespace holds only a
// hidden type, so that the using directive resolves.
namespace ADVMobileControls { internal static class NamespaceAnchor { } }
