// Stand-in for UnityEngine.Windows, which the game imports but takes nothing from: the namespace holds only a
// hidden type, so that the using directive resolves.
namespace UnityEngine.Windows { internal static class NamespaceAnchor { } }
