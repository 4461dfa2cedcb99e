// Stand-in for Opsive namespaces that src imports without naming any type from them. C# needs a
// namespace to hold a type before it can be imported, so each holds one empty internal class.
namespace Opsive.Shared.Inventory { internal class ImportedNamespace { } }
namespace Opsive.Shared.Networking { internal class ImportedNamespace { } }
namespace Opsive.UltimateCharacterController.Game { internal class ImportedNamespace { } }
namespace Opsive.UltimateCharacterController.Demo.UI { internal class ImportedNamespace { } }
namespace Opsive.UltimateCharacterController.StateSystem { internal class ImportedNamespace { } }
namespace Opsive.UltimateCharacterController.Objects.ItemAssist { internal class ImportedNamespace { } }
namespace Opsive.UltimateCharacterController.Objects.CharacterAssist { internal class ImportedNamespace { } }
namespace Opsive.UltimateCharacterController.ThirdPersonController.Camera { internal class ImportedNamespace { } }
namespace Opsive.UltimateCharacterController.Networking.Character.Abilities.Items { internal class ImportedNamespace { } }
namespace Opsive.UltimateCharacterController.AddOns.Actions { internal class ImportedNamespace { } }
namespace Opsive.UltimateCharacterController.AddOns.Crafting.UI { internal class ImportedNamespace { } }
namespace Opsive.UltimateCharacterController.AddOns.Crafting.Objectives { internal class ImportedNamespace { } }
