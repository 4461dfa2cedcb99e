// Stand-in for PolyPerfect's common scripts, which the game imports but takes nothing from: the namespace holds only a
// hidden type, so that the using directive resolves.
namespace PolyPerfect.Common { internal static class NamespaceAnchor { } }
