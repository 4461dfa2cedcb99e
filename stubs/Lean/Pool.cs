// Stand-in for Lean Pool, which the game imports but takes nothing from: the namespace holds only a
// hidden type, so that the using directive resolves.
namespace Lean.Pool { internal static class NamespaceAnchor { } }
