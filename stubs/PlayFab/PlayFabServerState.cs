// Stand-in for the PlayFab service behind the SDK: the title's accounts (by custom id or e-mail),
// their user data, inventories and characters, and the catalogs, kept in memory. A call is served
// when it is made and answered on a later frame, from EngineHost.Ticked, as the real client hands
// on a web reply; a failing call gets the service's error. The host seeds the state here.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using PlayFab.AdminModels;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabServerState
    {
        internal sealed class Account
        {
            public string PlayFabId, EntityId, CustomId, Email, Password, DisplayName;
            public readonly Dictionary<string, string> Data = new Dictionary<string, string>();
            public readonly List<ItemInstance> Inventory = new List<ItemInstance>();
            public readonly List<Character> Characters = new List<Character>();
        }

        internal sealed class Character
        {
            public string CharacterId, CharacterName, CharacterType;
            public Dictionary<string, string> ReadOnlyData;
        }

        /// <summary>Thrown while serving a call; the caller gets it as a PlayFabError.</summary>
        internal sealed class Failure : Exception
        {
            public readonly PlayFabErrorCode Code;
            public Failure(PlayFabErrorCode code, string message) : base(message) { Code = code; }
        }

        internal const string PlayerEntityType = "title_player_account";

        static readonly List<Account> accounts = new List<Account>();
        static readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();
        static readonly Dictionary<string, List<CatalogItem>> catalogs = new Dictionary<string, List<CatalogItem>>();
        static readonly List<(int due, Action answer)> answers = new List<(int, Action)>();
        static ulong lastId;

        /// <summary>Forgets every account, catalog, session and unanswered call, and the client's login.</summary>
        public static void Reset()
        {
            accounts.Clear();
            sessions.Clear();
            catalogs.Clear();
            answers.Clear();
            PlayFabSettings.staticPlayer.Set(null, null, null, null);
        }

        /// <summary>Creates a player account; returns its PlayFabId.</summary>
        public static string AddAccount(string customId, string email = null, string password = null, string displayName = null)
        {
            var account = NewAccount(customId);
            account.Email = email;
            account.Password = password;
            account.DisplayName = displayName;
            return account.PlayFabId;
        }

        public static void SetUserData(string playFabId, string key, string value) => Find(playFabId).Data[key] = value;

        /// <summary>Replaces the items of a catalog version.</summary>
        public static void SetCatalog(string catalogVersion, params CatalogItem[] items) => catalogs[catalogVersion] = items.Select(Wire).ToList();

        /// <summary>Grants a catalog item count times, as the server API does: a stackable item the
        /// player holds gains the item's uses, any other grant makes a new instance. Returns the
        /// ItemInstanceId of the last instance granted to.</summary>
        public static string GrantItem(string playFabId, string catalogVersion, string itemId, int count = 1)
        {
            var account = Find(playFabId);
            var catalogItem = catalogs.TryGetValue(catalogVersion, out var items) ? items.Find(i => i.ItemId == itemId) : null;
            if (catalogItem == null) throw new ArgumentException($"No item {itemId} in catalog {catalogVersion}");
            var uses = (int?)catalogItem.Consumable?.UsageCount;
            ItemInstance instance = null;
            for (int i = 0; i < count; i++)
            {
                instance = catalogItem.IsStackable ? account.Inventory.Find(x => x.ItemId == itemId) : null;
                if (instance != null) { instance.RemainingUses += uses; continue; }
                instance = new ItemInstance
                {
                    ItemId = itemId,
                    ItemInstanceId = NewId(),
                    ItemClass = catalogItem.ItemClass,
                    DisplayName = catalogItem.DisplayName,
                    RemainingUses = uses
                };
                account.Inventory.Add(instance);
            }
            return instance?.ItemInstanceId;
        }

        /// <summary>Gives the player a character with read-only data; returns its CharacterId.</summary>
        public static string AddCharacter(string playFabId, string characterName, string characterType, Dictionary<string, string> readOnlyData)
        {
            var character = new Character { CharacterId = NewId(), CharacterName = characterName, CharacterType = characterType, ReadOnlyData = new Dictionary<string, string>(readOnlyData) };
            Find(playFabId).Characters.Add(character);
            return character.CharacterId;
        }

        static Account Find(string playFabId) => accounts.Find(a => a.PlayFabId == playFabId) ?? throw new ArgumentException("No account " + playFabId);

        static string NewId() => (0x5EED000000000000UL + ++lastId).ToString("X16");

        internal static Account NewAccount(string customId)
        {
            var account = new Account { PlayFabId = NewId(), EntityId = NewId(), CustomId = customId };
            accounts.Add(account);
            return account;
        }

        internal static Account ByCustomId(string customId) => customId == null ? null : accounts.Find(a => a.CustomId == customId);

        internal static Account ByEmail(string email) => email == null ? null : accounts.Find(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));

        internal static Account ByPlayFabId(string playFabId) => accounts.Find(a => a.PlayFabId == playFabId);

        internal static List<CatalogItem> Catalog(string catalogVersion)
        {
            if (!catalogs.TryGetValue(catalogVersion, out var items)) catalogs[catalogVersion] = items = new List<CatalogItem>();
            return items;
        }

        /// <summary>Opens a session for the account; returns its session ticket.</summary>
        internal static string OpenSession(Account account)
        {
            var ticket = account.PlayFabId + "-" + NewId();
            sessions[ticket] = account;
            return ticket;
        }

        /// <summary>A copy made through JSON, as a request or reply crosses the wire.</summary>
        internal static T Wire<T>(T value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));

        /// <summary>Serves a call now and answers it on a later frame. serve gets the logged-in
        /// account (null when none) and throws Failure for an error answer.</summary>
        internal static void Call<TResult>(string api, bool needsLogin, Func<Account, TResult> serve, Action<TResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            sessions.TryGetValue(PlayFabSettings.staticPlayer.ClientSessionTicket ?? "", out var account);
            TResult result = default;
            PlayFabError error = null;
            try
            {
                if (needsLogin && account == null) throw new Failure(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
                result = Wire(serve(account));
            }
            catch (Failure f)
            {
                error = new PlayFabError { ApiEndpoint = api, Error = f.Code, ErrorMessage = f.Message };
            }
            Later(() =>
            {
                if (error != null) errorCallback?.Invoke(error);
                else resultCallback?.Invoke(result);
            });
        }

        static void Later(Action answer)
        {
            answers.Add((Time.frameCount + 1, answer));
            // EngineHost.Reset drops the handlers, so the pump subscribes again on every call.
            EngineHost.Ticked -= Pump;
            EngineHost.Ticked += Pump;
        }

        static void Pump()
        {
            var due = answers.Where(a => a.due <= Time.frameCount).ToList();
            answers.RemoveAll(a => a.due <= Time.frameCount);
            foreach (var (_, answer) in due)
            {
                try { answer(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
