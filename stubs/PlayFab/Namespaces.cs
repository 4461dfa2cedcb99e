// Stand-in for the PlayFab namespaces the game imports but takes nothing from
// (PlayFab.MultiplayerModels, PlayFab.EconomyModels, PlayFab.Internal): each holds only a hidden
// type, so that its using directive resolves.
namespace PlayFab.MultiplayerModels { internal static class NamespaceAnchor { } }
namespace PlayFab.EconomyModels { internal static class NamespaceAnchor { } }
namespace PlayFab.Internal { internal static class NamespaceAnchor { } }
