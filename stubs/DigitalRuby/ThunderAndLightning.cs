// Stand-in for Thunder and Lightning, which the game imports but takes nothing from: the namespace holds only a
// hidden type, so that the using directive resolves.
namespace DigitalRuby.ThunderAndLightning { internal static class NamespaceAnchor { } }
