/*
 * Drives the MiniIsland scene through the Play harness with scripted input commands such as
 * "enter", "key", "frames", "seconds", "click", "call" and "scene". Each test then checks scene
 * objects found by path, the text of play.Log, and the player's inventory component. The Bag, Text
 * and Quantity helpers read that state fresh from the live scene. LoggedIn seeds
 * PlayFabServerState with a catalog, an account and item grants, then logs in, so tests that start
 * with it see server-backed inventory and saves. Tests that skip it run offline, and server calls
 * fail.
 */
using System.Linq;
using PlayFab;
using PlayFab.AdminModels;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ItemsTests
    {
        /// <summary>
        /// The player's capsule collider, used as the entering object in "enter" and "leave"
        /// commands so that triggers react as if the player walked in.
        /// </summary>
        const string Capsule = "Player Character/Colliders/Capsule";

        /// <summary>
        /// The component is looked up again on every access, so after a "scene" reload this returns
        /// the new scene's inventory. To check the old one, a test must keep its own reference
        /// first.
        /// </summary>
        static PlayerInventoryData Bag => Play.Find("GameManager/Player Data/PlayerInventory").GetComponent<PlayerInventoryData>();

        static string Text(string path) => Play.Find(path).GetComponent<TMP_Text>().text;

        /// <summary>
        /// Searches ItemSlots first, then CaptureItemSlots, and takes the first slot whose name
        /// matches. It returns -1 when no slot exists, so a removed slot can be told apart from a
        /// slot holding zero. KeyItemSlots is not searched.
        /// </summary>
        static int Quantity(string name) => Bag.ItemSlots.Concat(Bag.CaptureItemSlots).FirstOrDefault(s => s.ItemName == name)?.Quantity ?? -1;

        /// <summary>The world played offline: its session bootstrap (PlayFabLogin_SelnoRia) switched off
        /// before the first frame, so no test account is signed in.</summary>
        /// <summary>A player account holding capture balls, logged in as the login scenes leave it.</summary>
        internal static Play LoggedIn(Play play)
        {
            // The ItemId is the display name with its spaces removed, so "Basic Ball" becomes
            // "BasicBall", the ID that the grants below refer to. UsageCount 1 makes each ball
            // consumed by a single use.
            CatalogItem Ball(string name) => new CatalogItem
            {
                ItemId = name.Replace(" ", ""), DisplayName = name, ItemClass = "Capture", IsStackable = true,
                Consumable = new CatalogItemConsumableInfo { UsageCount = 1 },
            };
            // The two grants below leave the "hunter" account with 4 Basic Balls and 1 Great Ball
            // in the "Items" catalog.
            PlayFabServerState.SetCatalog("Items", Ball("Basic Ball"), Ball("Great Ball"));
            var id = PlayFabServerState.AddAccount("hunter");
            PlayFabServerState.GrantItem(id, "Items", "BasicBall", 4);
            PlayFabServerState.GrantItem(id, "Items", "GreatBall", 1);
            // No callbacks are passed, so the login only shows up through the two frames run
            // afterwards.
            PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = "hunter" }, null, null);
            return play.Run("frames 2");
        }

        [Fact]
        public void PickupWithFCallsPickItemShowsThePopupAndAFixedOneStaysGone()
        {
            var play = LoggedIn(new Play("MiniIsland"));
            // Thirty frames give the "Press F" prompt time to fade fully in before its alpha is
            // checked.
            play.Run("enter Pickups/Potion Pickup/Potion " + Capsule, "frames 30");
            Assert.Equal(1f, Play.Find("Canvas/Item Pickup/Press F").GetComponent<CanvasGroup>().alpha);
            Assert.Equal("Press F to Pickup", Play.Find("Canvas/Item Pickup/Press F").GetComponent<Text>().text);

            play.Run("key F", "frames 3");
            // The pickup sends its item ID and a quantity of 1 to the PickItem cloud function. The
            // inventory refresh and database update that follow appear as the next log lines.
            Assert.Contains("PlayFab ExecuteFunction PickItem {\"itemID\":\"000000\",\"itemQuantity\":1}", play.Log);
            Assert.Contains("Successfully obtaining or refresh Player's Inventory.", play.Log);
            Assert.Contains("Updating PondryHillsPickedItems Database done inside PlayFab!", play.Log);
            // After the refresh, the bag reflects the server grants (4 Basic Balls), not just the
            // picked-up potion.
            Assert.Equal(4, Quantity("Basic Ball"));
            const string popup = "Canvas/Item Pickup/Picked Items/Picked Item(Clone)/Container/";
            Assert.Equal("Icon_Potion", Play.Find(popup + "Icon").GetComponent<Image>().sprite.name);
            Assert.Equal("Potion", Text(popup + "Name"));
            Assert.Equal("1", Text(popup + "Quantity"));

            // Reloading the scene shows that the saved pickup ID keeps the potion deactivated.
            play.Run("scene MiniIsland", "frames 2");
            Assert.False(Play.Find("Pickups/Potion Pickup").activeSelf);

            // Offline the grant fails: no popup, the ID is not saved and the potion is back.
            new Play("MiniIsland").Run("frames 2", "enter Pickups/Potion Pickup/Potion " + Capsule, "key F", "frames 3");
            // This is a fresh offline Play, so the popup path from the online run finds nothing.
            Assert.Null(Play.Find(popup + "Name"));
            Assert.Empty(ItemPickupManager.instance.ThisRealmItemPickupDatabase.PickedItemObjectIDs);
            Assert.True(Play.Find("Pickups/Potion Pickup/Potion").activeSelf);
        }

        [Fact]
        public void ChestOpensWithFItsLootPopsOutAndIsGrantedAndItsIdIsSaved()
        {
            var play = LoggedIn(new Play("MiniIsland"));
            play.Run("enter Chests/Chest " + Capsule, "frames 1");
            Assert.Equal("Press F to Open Chest", Play.Find("Canvas/Item Pickup/Press F").GetComponent<Text>().text);

            // Seeding Unity's random generator before opening makes the chest's loot roll the same
            // on every run.
            Random.InitState(7);
            play.Run("key F", "frames 2");
            Assert.Contains("Updating PondryHillsPickedItems Database done inside PlayFab!", play.Log);
            Assert.Equal(new[] { 7 }, Object.FindObjectOfType<ItemPickupManager>().ThisRealmChestDatabase.PickedItemObjectIDs);
            // Half a second after opening, the spawned loot is above y = 1, which shows it pops
            // out of the chest. After a further 0.7 seconds, the chest itself is deactivated.
            play.Run("seconds 0.5");
            Assert.True(Play.Find("Loot Super Potion(Clone)").transform.position.y > 1);
            play.Run("seconds 0.7");
            Assert.False(Play.Find("Chests/Chest").activeSelf);

            play.Run("enter Loot Super Potion(Clone)/Super Potion " + Capsule, "key F", "frames 2");
            Assert.Contains("PickItem {\"itemID\":\"000001\",\"itemQuantity\":1}", play.Log);
            // The picked-up loot object is destroyed within 1.1 seconds of pressing F.
            play.Run("seconds 1.1");
            Assert.Null(Play.Find("Loot Super Potion(Clone)"));
        }

        [Fact]
        public void QuestRewardPickupQueuesItsBannerAndAddsItsItemsOnce()
        {
            // This test runs offline, with no LoggedIn call. Entering the bundle's trigger spawns
            // the pickup text prompt.
            var play = new Play("MiniIsland").Run("frames 2", "enter Quest Items/Herb Bundle " + Capsule, "frames 1");
            Assert.True(Play.Find("Pickup Text(Clone)").activeSelf);
            play.Run("key F", "frames 2", "enter Quest Items/Ball Crate " + Capsule, "key F", "frames 2");
            Assert.Equal(1, Quantity("Herb"));
            // The crate's Basic Balls read 99 after pickup.
            Assert.Equal(99, Quantity("Basic Ball"));
            // Rewards are shown one banner at a time, so only the first item (Herb) is on the
            // banner at this point.
            Assert.Equal("Herb", Text("Canvas/Quest Reward/Banner/Name"));
            // The next banner comes once the first has faded out, and stays shown.
            play.Run("seconds 2.6");
            Assert.Equal("Basic Ball", Text("Canvas/Quest Reward/Banner/Name"));
            Assert.Equal("99", Text("Canvas/Quest Reward/Banner/Quantity"));
            Assert.Equal(1f, Play.Find("Canvas/Quest Reward/Banner").GetComponent<CanvasGroup>().alpha);

            // The sprig was never picked up: unloading the scene grants nothing.
            var bag = Bag;
            play.Run("scene MiniIsland");
            Assert.Equal(1, bag.ItemSlots.Single(s => s.ItemName == "Herb").Quantity);

            // The sprig as two objects: one "2" banner and two herbs, however often F is released.
            new Play("MiniIsland", () =>
            {
                // This setup action runs before the scene's first frame. It turns the sprig into a
                // multi-object pickup with two objects to destroy.
                var sprig = Play.Find("Quest Items/Herb Sprig").GetComponent<ItemPickupCollider>();
                sprig.MultiObject = true;
                sprig.ObjectsToDestroy = new[] { new GameObject("Leaf A"), new GameObject("Leaf B") };
            }).Run("frames 1", "enter Quest Items/Herb Sprig " + Capsule, "key F", "frames 1", "key F", "frames 2");
            // F is pressed twice, yet the two objects give exactly two herbs and one queued reward
            // whose Quantity string is "2".
            Assert.Equal(2, Quantity("Herb"));
            Assert.Equal("2", Object.FindObjectOfType<QuestReward>().QueueRewards.Single().Quantity);
        }

        [Fact]
        public void CraftingMenuShowsRecipesGrantsTheProductAndRefusesTooFewMaterials()
        {
            const string menu = "Canvas/Crafting System/";
            // F opens the station, and clicking the spawned recipe entry fills in the item panel.
            var play = new Play("MiniIsland").Run("frames 2", "enter Crafting Station " + Capsule, "key F",
                "click " + menu + "Crafting List Panel/Recipe(Clone)", "frames 1");
            // Opening the menu sets timeScale to 0, which pauses the game while crafting.
            Assert.Equal(0, Time.timeScale);
            Assert.Equal("Super Potion", Text(menu + "Current Item Panel/Current Item Main Text"));
            var required = Play.Find(menu + "Required Items").transform;
            Assert.Equal(new[] { "Potion", "Herb" }, required.Cast<Transform>().Select(t => t.Find("Required Item Name").GetComponent<TMP_Text>().text));
            // The second entry (Herb) is tinted red because the bag holds none. The Craft button
            // is therefore not interactable.
            Assert.Equal(Color.red, required.GetChild(1).GetComponent<Image>().color);
            Assert.False(Play.Find(menu + "Craft Button").GetComponent<Button>().interactable);

            // F closes the menu. The player collects the herb bundle, reopens the menu and crafts.
            play.Run("key F", "leave Crafting Station " + Capsule, "enter Quest Items/Herb Bundle " + Capsule, "key F", "frames 2",
                "enter Crafting Station " + Capsule, "key F", "click " + menu + "Crafting List Panel/Recipe(Clone)", "click " + menu + "Craft Button");
            // The craft leaves 1 Super Potion and 1 Potion, and removes the Herb slot entirely,
            // which Quantity reports as -1.
            Assert.Equal((1, 1, -1), (Quantity("Super Potion"), Quantity("Potion"), Quantity("Herb")));

            // One potion left of the two needed: shown red, and the button stays off.
            play.Run("key Escape", "leave Crafting Station " + Capsule, "enter Quest Items/Herb Sprig " + Capsule, "key F", "frames 2",
                "enter Crafting Station " + Capsule, "key F", "click " + menu + "Crafting List Panel/Recipe(Clone)", "frames 1");
            Assert.Equal(Color.red, Play.Find(menu + "Required Items").transform.GetChild(0).GetComponent<Image>().color);
            Assert.False(Play.Find(menu + "Craft Button").GetComponent<Button>().interactable);
            // Clicking the disabled button changes nothing, so the counts stay at one of each.
            play.Run("click " + menu + "Craft Button");
            Assert.Equal((1, 1, 1), (Quantity("Super Potion"), Quantity("Potion"), Quantity("Herb")));
        }

        [Fact]
        public void CurrenciesChangeOnTheHudAndTheWholeBalanceCanBeSpentButNotMore()
        {
            // Prefix for "call" commands that invoke PlayerInventoryData methods on the inventory
            // object with one argument.
            const string bag = "call GameManager/Player Data/PlayerInventory PlayerInventoryData.";
            // Spending 2001 against a REC balance of 2000 is refused, and REC stays at 2000. RES
            // rises by 600 to 11000. Spending 101 against 100 energy is refused, so energy stays
            // at 100/100.
            var play = new Play("MiniIsland").Run("frames 2", bag + "ChangeREC -2001", bag + "ChangeRES 600", bag + "ChangeEnergy -101");
            Assert.Equal(("2000", "11000", "100/100"), (Text("Canvas/HUD/Coin Shard Energy/REC"), Text("Canvas/HUD/Coin Shard Energy/RES"), Text("Canvas/HUD/Coin Shard Energy/Energy")));
            // Spending exactly 2000 REC, 11000 RES and 100 energy brings each to 0. Adding 101
            // energy to 0 would pass the maximum of 100, and the display stays at 0/100.
            play.Run(bag + "ChangeREC -2000", bag + "ChangeRES -11000", bag + "ChangeEnergy -100", bag + "ChangeEnergy 101");
            Assert.Equal(("0", "0", "0/100"), (Text("Canvas/HUD/Coin Shard Energy/REC"), Text("Canvas/HUD/Coin Shard Energy/RES"), Text("Canvas/HUD/Coin Shard Energy/Energy")));
        }

        [Fact]
        public void ItemsStackUpTo99AndAnEmptiedSlotIsRemoved()
        {
            new Play("MiniIsland").Run("frames 1");
            var items = Object.FindObjectOfType<InventoryItems>();
            // Adding 98 Potions leaves the Potion slot at 99.
            Bag.AddItemIntoInventorySlot(new PlayerItemSlotsData { ItemName = "Potion", Quantity = 98 }, items);
            // The Realm Key goes into KeyItemSlots, which is why removing it below empties that
            // list.
            Bag.AddItemIntoInventorySlot(new PlayerItemSlotsData { ItemName = "Realm Key", Quantity = 1 }, items);
            Assert.Equal(99, Quantity("Potion"));
            // Removing 5 Great Balls when fewer are held removes the slot, so Quantity returns -1.
            Bag.RemoveItemFromInventorySlot(new PlayerItemSlotsData { ItemName = "Great Ball", Quantity = 5 }, items);
            Bag.RemoveItemFromInventorySlot(new PlayerItemSlotsData { ItemName = "Realm Key", Quantity = 1 }, items);
            Assert.Equal(-1, Quantity("Great Ball"));
            Assert.Empty(Bag.KeyItemSlots);
        }

        [Fact]
        public void QAndECycleTheThrowablesAndAThrowTakesOne()
        {
            const string ui = "Player Character/Canvas & System/Normal UI Canvas/Realm Inventory/";
            // The bag: the wild area's capture cube and berries, then the basic and great balls.
            var play = new Play("MiniIsland").Run("frames 2", "key Q", "frames 1");
            Assert.Equal(("Great Ball", "1"), (Text(ui + "Name"), Text(ui + "Quantity")));
            Assert.Equal(new[] { "Icon_BasicBall", "Icon_GreatBall", "Capture Cube" },
                new[] { "Previous", "Current", "Next" }.Select(i => Play.Find(ui + i).GetComponent<Image>().sprite.name));
            // A second Q selects Basic Ball. Throwing it spawns a ball and drops the count to 1.
            play.Run("key Q", "frames 1", "call Player Character/Items/Throwable GrenadeItem.ThrowItem", "frames 2");
            Assert.Equal(("Basic Ball", "1"), (Text(ui + "Name"), Text(ui + "Quantity")));
            Assert.NotNull(Play.Find("Thrown Ball(Clone)"));
            // E moves forward to Great Ball. Throwing its only ball removes the slot from
            // CaptureItemSlots.
            play.Run("key E", "frames 1", "call Player Character/Items/Throwable GrenadeItem.ThrowItem", "frames 2");
            Assert.Equal(new[] { "Capture Cube", "Sweet Berry", "Sour Berry", "Basic Ball" }, Bag.CaptureItemSlots.Select(s => s.ItemName));

            // Two adjacent slots of a name both go; the last slot used up leaves the selector working.
            var selector = Object.FindObjectOfType<RealmInventoryCanvas>();
            // Adds a second Basic Ball entry next to the first. RemoveItemByName("Basic Ball")
            // then clears both, leaving only Sour Berry after the three removals.
            selector.AddItem("Basic Ball_1");
            foreach (var name in new[] { "Basic Ball", "Capture Cube", "Sweet Berry" }) selector.RemoveItemByName(name);
            Assert.Equal(new[] { "Sour Berry" }, Bag.CaptureItemSlots.Select(s => s.ItemName));
            const string throwOne = "call Player Character/Items/Throwable GrenadeItem.ThrowItem";
            // Three throws use up the last slot. The following Q must not throw, which the
            // exception check on the log confirms.
            play.Run(throwOne, "frames 2", throwOne, "frames 2", throwOne, "frames 2", "key Q", "frames 2");
            Assert.Empty(Bag.CaptureItemSlots);
            Assert.DoesNotContain("Exception", play.Log);
        }

        [Fact]
        public void AThrownBasicBallStartsACatchAndNotALure()
        {
            // Two Q presses from the first slot move back through Great Ball to Basic Ball, so the
            // thrown object is a basic ball.
            var play = new Play("MiniIsland").Run("frames 2", "hold S 263", "hold A 163", "key Q", "frames 1", "key Q", "frames 1",
                "call Player Character/Items/Throwable GrenadeItem.ThrowItem", "frames 1");
            Assert.Equal("NBMonCaptureItem", Play.Find("Thrown Ball(Clone)").tag);
            // Two seconds after the thrown ball enters the wild monster, a capture ball exists
            // whose catch chance is 0.3.
            play.Run("enter Thrown Ball(Clone) Wild NBMons/Leafox", "seconds 2");
            Assert.Equal(0.3f, Play.Find("Capture Ball(Clone)").GetComponent<WildNBMon_BallMonster>().chance);
        }

        [Fact]
        public void OnlineAThrowIsConsumedOnTheServerAndItsSlotGoesAtZero()
        {
            const string throwBall = "call Player Character/Items/Throwable GrenadeItem.ThrowItem";
            var play = LoggedIn(new Play("MiniIsland"));
            // Loads the server inventory (4 Basic, 1 Great) into the bag before throwing.
            LoadNewScene_NBMonUICanvas.instance.LoadPlayerItemData();
            // E is let go before the server answers: the answer still goes to the thrown ball's slot.
            play.Run("frames 2", throwBall, "key E", "frames 2");
            Assert.Equal(new[] { ("Basic Ball", 3), ("Great Ball", 1) }, Bag.CaptureItemSlots.Select(s => (s.ItemName, s.Quantity)));
            // This throw uses the now-selected Great Ball. Its count reaches 0 and the slot is
            // removed, leaving only Basic Ball.
            play.Run(throwBall, "frames 3");
            Assert.Equal(new[] { ("Basic Ball", 3) }, Bag.CaptureItemSlots.Select(s => (s.ItemName, s.Quantity)));
        }

        [Fact]
        public void PropsBreakCollectSnapBackSpawnAndRescan()
        {
            var play = new Play("MiniIsland").Run("frames 1");
            // The pathfinding graphs are scanned when the scene loads. The spawned ruins and
            // fireflies are counted right after.
            Assert.Contains("AstarPath: graphs scanned", play.Log);
            Assert.Equal(2, Play.Find("Environment/Island Ruins(Clone)").transform.childCount);
            Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Firefly(Clone)"));

            // A thrown ball hitting the crate does not break it; only the player's capsule does.
            // The debris then spawns at the crate's position.
            play.Run("call Player Character/Items/Throwable GrenadeItem.ThrowItem", "enter Props/Crate Thrown Ball(Clone)", "frames 1");
            Assert.NotNull(Play.Find("Props/Crate"));
            play.Run("enter Props/Crate " + Capsule, "frames 1");
            Assert.Null(Play.Find("Props/Crate"));
            Assert.Equal(new Vector3(18, 0, 14), Play.Find("Crate Debris(Clone)").transform.position);

            // Collecting the gem removes it and starts its sparkle particle system.
            play.Run("enter Props/Gem " + Capsule, "frames 1");
            Assert.Null(Play.Find("Props/Gem"));
            Assert.True(Play.Find("Gem Sparkle(Clone)").GetComponent<ParticleSystem>().isPlaying);

            // Moving the boulder 4 along z from 16 puts it at 20. Moving it 2 further, to 22,
            // snaps it back to its start at 16.
            play.Run("call Props/Boulder Transform.Translate 0 0 4", "frames 1");
            Assert.Equal(20, Play.Find("Props/Boulder").transform.position.z);
            play.Run("call Props/Boulder Transform.Translate 0 0 2", "frames 1");
            Assert.Equal(16, Play.Find("Props/Boulder").transform.position.z);
        }
    }
}
