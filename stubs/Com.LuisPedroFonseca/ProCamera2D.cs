// Stand-in for Pro Camera 2D, which the game imports but takes nothing from: the namespace holds only a
// hidden type, so that the using directive resolves.
namespace Com.LuisPedroFonseca.ProCamera2D { internal static class NamespaceAnchor { } }
