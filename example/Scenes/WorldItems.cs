// Items in the world scene (MiniIsland): the item database and the player's starting bag, the
// pickup prompt and popup, fixed pickups, a chest, quest-reward pickups, the crafting station and
// menu, the coin/shard/energy HUD, the props (a breakable crate, a gem, a boulder that snaps back, a
// spawner, an environment prefab with its path grid), and on the player prefab the Interact ability
// (F), the throwable and the throwable selector. The quests and dialogue parts are in WorldQuests.cs.
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Feedbacks;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Character.Abilities;
using Opsive.UltimateCharacterController.Items.Actions;
using Opsive.UltimateCharacterController.Objects.CharacterAssist;
using Opsive.UltimateCharacterController.Traits;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Fills the world's items and quests in a fixed order: the bag and item database come
        /// first, since each later part is handed them.
        /// </summary>
        static partial void ItemsAndQuests()
        {
            var sceneBag = Obj("GameManager/Player Data/PlayerInventory").GetComponent<PlayerInventoryData>();
            // The scene bag's item slots are replaced, not appended to, leaving three Potions.
            sceneBag.ItemSlots = new List<PlayerItemSlotsData> { Slot("Potion", 3) };
            // The wild area's capture cube and berries come first in the bag.
            sceneBag.CaptureItemSlots.AddRange(new[] { Slot("Basic Ball", 2), Slot("Great Ball", 1) });
            // The scripts act on the bag kept in GameManager (on a reload, the one of the first load).
            var inventory = MenuData.PlayerData<PlayerInventoryData>("PlayerInventory");
            // Six items of this scene come first, then the wild area's items are appended; only
            // the two balls run MenuData.Ball as setup.
            var items = Add<InventoryItems>("Item Database", d =>
            {
                d.ItemDataBase = new List<Items>
                {
                    Item("Potion", ItemCategory.Usable), Item("Super Potion", ItemCategory.Usable), Item("Herb", ItemCategory.Usable),
                    Item("Basic Ball", ItemCategory.Capture, MenuData.Ball), Item("Great Ball", ItemCategory.Capture, MenuData.Ball), Item("Realm Key", ItemCategory.Key),
                };
                d.ItemDataBase.AddRange(WildItems().ItemDataBase);
            });
            // The selector on the player prefab, found even when inactive, gets the kept bag
            // rather than the scene one, together with this database.
            var selector = PlayerPrefab().GetComponentInChildren<RealmInventoryCanvas>(true);
            selector.playerInventory = inventory;
            selector.inventoryDatabase = items;

            var debugPlayer = Obj("Debug Player");
            // The debug player found here is handed to the quest pickups and the crafting station.
            PickupCanvas(items);
            Pickups();
            QuestRewardPickups(inventory, items, debugPlayer);
            Crafting(inventory, items, debugPlayer);
            CoinShardEnergy(inventory);
            Props();
            Quests(inventory, items);
        }

        /// <summary>
        /// Builds one bag slot; for example, Slot("Potion", 3) holds 3 Potions.
        /// </summary>
        static PlayerItemSlotsData Slot(string name, int quantity) => new PlayerItemSlotsData { ItemName = name, Quantity = quantity };

        static Items Item(string name, ItemCategory type, System.Action<Items> setup = null)
        {
            // The icon sprite name drops spaces, so "Super Potion" looks up "Icon_SuperPotion";
            // setup runs last and may be null.
            var item = new Items { Name = name, Type = type, Icon = Sprite("Icon_" + name.Replace(" ", "")) };
            setup?.Invoke(item);
            return item;
        }

        /// <summary>The "Press F" prompt and the picked-item popups.</summary>
        static void PickupCanvas(InventoryItems items)
        {
            var popup = Prefab("Picked Item", typeof(CanvasGroup));
            var ui = popup.AddComponent<ItemPickupUIComponent>();
            // The popup's Container holds Icon, Name, a fixed "×" label and Quantity; only the "×"
            // text is not kept on the component.
            ui.Container = Child(popup, "Container");
            ui.Image = Child(ui.Container, "Icon").AddComponent<Image>();
            ui.ItemName = Child(ui.Container, "Name").AddComponent<TextMeshProUGUI>();
            Child(ui.Container, "Times").AddComponent<TextMeshProUGUI>().text = "×";
            ui.ItemQuantity = Child(ui.Container, "Quantity").AddComponent<TextMeshProUGUI>();
            Add<ItemPickupCanvas>("Canvas/Item Pickup", c =>
            {
                c.PickedItemCanvasInformation = popup;
                c.ThisObject = Obj("Canvas/Item Pickup/Picked Items");
                c.ItemDatabase = items;
                c.PressFInteractCanvas = Add<CanvasGroup>("Canvas/Item Pickup/Press F");
                Add<Text>("Canvas/Item Pickup/Press F");
            });
        }

        /// <summary>A pickup: ItemPickupData on the holder, the interactable item as its child.</summary>
        static GameObject Pickup(GameObject holder, GameObject child, int itemIndex)
        {
            // Holder and child split the roles: the holder is tagged and carries the data, and the
            // child is the trigger that is interacted with.
            holder.tag = "PickupItem";
            child.AddComponent<SphereCollider>().isTrigger = true;
            child.AddComponent<ItemPickupOnDisable>();
            // The Interactable's one target is the ObjectPickup added to the same child.
            child.AddComponent<Interactable>().Targets = new MonoBehaviour[] { child.AddComponent<ObjectPickup>() };
            var data = holder.AddComponent<ItemPickupData>();
            data.ChildObject = child;
            // The index becomes a six-digit ID: 0 gives "000000" and 1 gives "000001".
            data.PlayFabItemInstanceID = itemIndex.ToString("000000");
            return holder;
        }

        static void Pickups()
        {
            // Picked pickups and opened chests are recorded in separate assets with their own key
            // names.
            var pickups = Add<ItemPickupManager>("Item Pickup Manager", m =>
            {
                m.ThisRealmItemPickupDatabase = PickupIds("Pondry Hills Picked Items", "PondryHillsPickedItems");
                m.ThisRealmChestDatabase = PickupIds("Pondry Hills Opened Chests", "PondryHillsOpenedChests");
            });
            var potion = Pickup(Obj("Pickups/Potion Pickup"), Obj("Pickups/Potion Pickup/Potion"), 0).GetComponent<ItemPickupData>();
            // The potion is fixed, with pickup ID 1, and placed at (14, 0, 5).
            potion.IsFixed = true;
            potion.ItemPickupID = 1;
            potion.transform.position = new Vector3(14, 0, 5);

            // The chest: its lid's animator gets "Open" from the interaction; the loot is a pickup.
            var lootPrefab = Prefab("Loot Super Potion");
            // The loot prefab is itself a pickup with index 1 and destroyItem set; the chest holds
            // it in ChestContents.
            var loot = Pickup(lootPrefab, Child(lootPrefab, "Super Potion"), 1).GetComponent<ItemPickupData>();
            loot.destroyItem = true;
            var chest = Obj("Chests/Chest", typeof(Animator));
            // The chest's tag, trigger, Animator, ChestData and Interactable all sit on the one
            // Chests/Chest object.
            chest.tag = "ChestData";
            chest.transform.position = new Vector3(16, 0, 8);
            chest.AddComponent<BoxCollider>().isTrigger = true;
            chest.AddComponent<ChestData>().ChestAnimator = chest.GetComponent<Animator>();
            // GetComponent here finds the ChestData added on the line before; its ID is 7.
            chest.GetComponent<ChestData>().ChestID = 7;
            chest.GetComponent<ChestData>().ChestContents = new List<GameObject> { loot.gameObject };
            // The Interactable's one target is an AnimatedInteractable on the same object, driving
            // the chest's Animator through the "Open" bool parameter.
            chest.AddComponent<Interactable>().Targets = new MonoBehaviour[]
            {
                Add<AnimatedInteractable>("Chests/Chest", a => { a.Animator = chest.GetComponent<Animator>(); a.BoolParameter = "Open"; }),
            };
        }

        /// <summary>The IDs of a realm's collected pickups or opened chests: a project asset, so they
        /// stay while the game runs.</summary>
        static ItemPickupDatabase PickupIds(string asset, string key) => Asset(asset, go =>
        {
            // Each ID list starts empty in the asset.
            var d = go.AddComponent<ItemPickupDatabase>();
            d.PlayFabKeyValueName = key;
            d.PickedItemObjectIDs = new List<int>();
        }).GetComponent<ItemPickupDatabase>();

        /// <summary>The reward banner and the quest-item pickups that fill it.</summary>
        static void QuestRewardPickups(PlayerInventoryData inventory, InventoryItems items, GameObject debugPlayer)
        {
            Add<QuestReward>("Canvas/Quest Reward", r =>
            {
                r.ItemImage = Sprite("Icon_RewardItem");
                r.MoneyImage = Sprite("Icon_RewardMoney");
                r.IconPlaceholder = Add<Image>("Canvas/Quest Reward/Banner/Icon");
                r.Grid = Obj("Canvas/Quest Reward/Grid");
                // The banner starts hidden at alpha 0; TimeForShow is set to 2 and
                // LerpTimeDuration to 0.5, both by field name.
                r.RewardCanvas = Add<CanvasGroup>("Canvas/Quest Reward/Banner", g => g.alpha = 0);
                r.QuantityPlaceholder = Label("Canvas/Quest Reward/Banner/Quantity");
                r.RewardNamePlaceholder = Label("Canvas/Quest Reward/Banner/Name");
                Set(r, "TimeForShow", 2f);
                Set(r, "LerpTimeDuration", 0.5f);
                // DefaultPosition is (0, -200, 0).
                Set(r, "DefaultPosition", new Vector3(0, -200, 0));
            });
            // One prompt prefab is shared by all three quest pickups.
            var prompt = Prefab("Pickup Text");
            prompt.AddComponent<TextMeshPro>().text = "Press F to Pick Up";
            // The two Herb pickups give 1 each and the ball crate gives 99 Basic Balls; quantities
            // are passed as strings.
            QuestPickup("Quest Items/Herb Bundle", "Herb", "1", new Vector3(20, 0, 12));
            QuestPickup("Quest Items/Herb Sprig", "Herb", "1", new Vector3(21, 0, 14));
            QuestPickup("Quest Items/Ball Crate", "Basic Ball", "99", new Vector3(22, 0, 12));

            // The local function uses prompt, debugPlayer, inventory and items from the enclosing
            // method, and each call fills one pickup from them.
            void QuestPickup(string path, string name, string quantity, Vector3 position)
            {
                var pickup = Add<ItemPickupCollider>(path, p =>
                {
                    p.pickupText = prompt;
                    p.player = debugPlayer;
                    p.playerInventory = inventory;
                    p.inventoryItems = items;
                    p.Type = "Item";
                    p.Name = name;
                    p.Quantity = quantity;
                });
                pickup.transform.position = position;
                // Each quest pickup is a trigger sphere at its own position.
                pickup.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            }
        }

        /// <summary>The crafting station (F opens its menu) and the menu with its recipe list.</summary>
        static void Crafting(PlayerInventoryData inventory, InventoryItems items, GameObject debugPlayer)
        {
            // Two row prefabs are built: a recipe row (Main Text, Sub Text, Item Image) and a
            // required-item row (name, quantity, image).
            var recipe = Prefab("Recipe", typeof(Image), typeof(Button));
            Child(recipe, "Main Text").AddComponent<TextMeshProUGUI>();
            Child(recipe, "Sub Text").AddComponent<TextMeshProUGUI>();
            Child(recipe, "Item Image").AddComponent<Image>();
            var required = Prefab("Required Item", typeof(Image));
            Child(required, "Required Item Name").AddComponent<TextMeshProUGUI>();
            Child(required, "Required Item Quantity").AddComponent<TextMeshProUGUI>();
            Child(required, "Required Item Image").AddComponent<Image>();

            // The menu's current-item panel gets its image and two labels before the manager
            // references that panel.
            const string menu = "Canvas/Crafting System";
            Add<Image>(menu + "/Current Item Panel/Current Item Image");
            Label(menu + "/Current Item Panel/Current Item Main Text");
            Label(menu + "/Current Item Panel/Current Item Sub Text");
            var crafting = Add<CraftingManager>("Crafting Manager", c =>
            {
                c.CraftingSystem = Obj(menu);
                c.CraftItemPrefab = recipe;
                // The recipe database sits on the Crafting Manager object; its one recipe makes
                // one Super Potion from 2 Potions and 1 Herb.
                c.CraftingDatabase = Add<CraftingItemDatabase>("Crafting Manager", d => d.Recipes = new List<CraftingRecipes>
                {
                    new CraftingRecipes
                    {
                        CraftedItemName = "Super Potion", CraftedItemQuantity = 1,
                        ListOfMaterials = new List<ListOfMaterials>
                        {
                            new ListOfMaterials { ItemNeededToCraft = "Potion", TheQuantityOfItemNeededToCraft = 2 },
                            new ListOfMaterials { ItemNeededToCraft = "Herb", TheQuantityOfItemNeededToCraft = 1 },
                        },
                    },
                });
                c.CraftingListPanel = Obj(menu + "/Crafting List Panel");
                c.CurrentItemPanel = Obj(menu + "/Current Item Panel");
                c.ListOfRequiredItems = Obj(menu + "/Required Items");
                c.RequiredItemPrefab = required;
                c.ItemDatabase = items;
                c.PlayerInventoryData = inventory;
                // The manager's panels and craft button all come from paths under the same menu
                // object; it also takes the item database and the kept bag.
                c.CraftButton = Button(menu + "/Craft Button");
            });
            Label(menu + "/Craft Button/Label", "Craft");
            // The station toggles the same menu object the manager holds, and it knows the debug
            // player and the manager.
            var station = Add<ToggleCanvasTrigger>("Crafting Station", t =>
            {
                t.CraftingSystemCanvas = Obj(menu);
                t.player = debugPlayer;
                t.CraftingManager = crafting;
            });
            station.transform.position = new Vector3(12, 0, 10);
            // The station is a trigger box at (12, 0, 10).
            station.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        }

        static void CoinShardEnergy(PlayerInventoryData inventory)
        {
            const string hud = "Canvas/HUD/Coin Shard Energy";
            // Three counters, REC, RES and Energy, each get a label and their own MMFeedbacks
            // child, set by field name.
            Add<CoinShardEnergyUI>(hud, c =>
            {
                c.inventory = inventory;
                Set(c, "REC", Label(hud + "/REC"));
                Set(c, "RECFeedback", Add<MMFeedbacks>(hud + "/REC/Feedback"));
                Set(c, "RES", Label(hud + "/RES"));
                Set(c, "RESFeedback", Add<MMFeedbacks>(hud + "/RES/Feedback"));
                Set(c, "energy", Label(hud + "/Energy"));
                Set(c, "EnergyFeedback", Add<MMFeedbacks>(hud + "/Energy/Feedback"));
            });
        }

        static void Props()
        {
            var debris = Prefab("Crate Debris");
            Child(debris, "Plank 1");
            Child(debris, "Plank 2");
            Child(debris, "Splinters");
            // The crate has 80 health and the three-part debris prefab as destroyed_ob.
            var crate = Add<BreakObject>("Props/Crate", b => { b.health = 80; b.destroyed_ob = debris; });
            crate.transform.position = new Vector3(18, 0, 14);
            crate.gameObject.AddComponent<BoxCollider>();

            var sparkle = Prefab("Gem Sparkle", typeof(ParticleSystem));
            // The gem's sparkle prefab does not play on awake.
            sparkle.GetComponent<ParticleSystem>().playOnAwake = false;
            Add<DownhillGem>("Props/Gem", g => g.effPrefab = sparkle).transform.position = new Vector3(24, 0, 6);
            Obj("Props/Gem").AddComponent<SphereCollider>().isTrigger = true;

            // The boulder gets ResetPosition at (26, 0, 16) and no collider here.
            Add<ResetPosition>("Props/Boulder").transform.position = new Vector3(26, 0, 16);

            var firefly = Prefab("Firefly");
            firefly.transform.position = new Vector3(28, 2, 10);
            // The spawner gets the firefly prefab, placed at (28, 2, 10), and an amount of 3.
            Add<SpawnerScript>("Props/Firefly Spawner", s => { s.prefabSpawner = firefly; s.amount = 3; });

            // An A* path object sits beside the environment spawner, which is set to instantiate
            // the ruins prefab with its Pillar and Arch.
            Add<AstarPath>("A*");
            var ruins = Prefab("Island Ruins");
            Child(ruins, "Pillar");
            Child(ruins, "Arch");
            Add<SpawnEnvironmentFromPrefab>("Environment", e => { e.EnvironmentPrefab = ruins; e.DoInstantiatePrefab = true; });
        }

        /// <summary>The player's item parts: F interacts, a throwable capture ball, the selector.</summary>
        static partial void PlayerItemParts(GameObject player)
        {
            player.transform.Find("Colliders/Capsule").gameObject.tag = "Player Collider";
            var locomotion = player.GetComponent<UltimateCharacterLocomotion>();
            // Interact, keyed to F, is appended after the existing abilities; the array is
            // replaced, not edited in place.
            locomotion.Abilities = locomotion.Abilities.Append(new Interact { InputKey = KeyCode.F }).ToArray();
            var animator = player.GetComponent<Animator>() ?? player.AddComponent<Animator>();

            // The Items child and the throwable are reused when present, inactive throwables
            // included, and created otherwise.
            var items = player.transform.Find("Items")?.gameObject ?? Child(player, "Items");
            var throwable = items.GetComponentInChildren<GrenadeItem>(true) ?? Child(items, "Throwable").AddComponent<GrenadeItem>();
            // The ball prefab is made only when the throwable has none, with a sphere collider and
            // a rigidbody.
            if (throwable.ThrownObject == null) throwable.ThrownObject = Prefab("Thrown Ball", typeof(SphereCollider), typeof(Rigidbody));

            // The wild parts' selector, when they built one, is the player's one selector.
            if (player.GetComponentInChildren<RealmInventoryCanvas>(true) != null) return;
            // The selector lives on a new Realm Inventory child of the player's normal UI canvas,
            // and that child's CanvasGroup is the one it holds.
            var ui = Child(player.transform.Find("Canvas & System/Normal UI Canvas").gameObject, "Realm Inventory");
            var selector = ui.AddComponent<RealmInventoryCanvas>();
            selector.RealmInventoryCanvasObject = ui.AddComponent<CanvasGroup>();
            selector.PlayerAnimator = animator;
            // The selector holds the player's animator, the throwable as throwDummy and the player
            // object as CharacterController.
            selector.throwDummy = throwable;
            selector.CharacterController = player;
            selector.throwableName = Child(ui, "Name").AddComponent<TextMeshProUGUI>();
            selector.selectedItemQuantity = Child(ui, "Quantity").AddComponent<TextMeshProUGUI>();
            selector.previousItemImage = Child(ui, "Previous").AddComponent<Image>();
            selector.currentItemImage = Child(ui, "Current").AddComponent<Image>();
            selector.nextItemImage = Child(ui, "Next").AddComponent<Image>();
            // Its lerp time is 0.25, and its unfaded and faded alphas are 1 and 0, all set by
            // field name.
            Set(selector, "LerpTimeDuration", 0.25f);
            Set(selector, "AlphaValueUnFade", 1f);
            Set(selector, "AlphaValueFade", 0f);
        }
    }
}
