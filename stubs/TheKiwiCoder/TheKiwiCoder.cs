// Stand-in for TheKiwiCoder's behaviour tree, which the game imports but takes nothing from: the namespace holds only a
// hidden type, so that the using directive resolves.
namespace TheKiwiCoder { internal static class NamespaceAnchor { } }
