// Stand-in for PlayFab.PlayFabClientAPI: the client calls the game makes, served by the in-memory
// PlayFabServerState and answered on a later frame. A login fills PlayFabSettings.staticPlayer
// when its answer arrives; the other calls need that login.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;
using static PlayFab.PlayFabServerState;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        /// <summary>
        /// No TitleId is checked here; the PlayFab SDK refuses a login when neither the request nor
        /// PlayFabSettings.staticSettings sets one.
        /// </summary>
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("/Client/LoginWithCustomID", false, _ =>
            {
                var account = ByCustomId(request.CustomId);
                if (account == null && request.CreateAccount == true) account = NewAccount(request.CustomId);
                if (account == null) throw new Failure(PlayFabErrorCode.AccountNotFound, "User not found");
                return Login(account, null);
            }, LoggedIn(resultCallback), errorCallback);
        }

        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("/Client/LoginWithEmailAddress", false, _ =>
            {
                var account = ByEmail(request.Email) ?? throw new Failure(PlayFabErrorCode.AccountNotFound, "User not found");
                if (account.Password != request.Password) throw new Failure(PlayFabErrorCode.InvalidEmailOrPassword, "Invalid email address or password");
                return Login(account, request.InfoRequestParameters);
            }, LoggedIn(resultCallback), errorCallback);
        }

        static LoginResult Login(Account account, GetPlayerCombinedInfoRequestParams info) => new LoginResult
        {
            PlayFabId = account.PlayFabId,
            SessionTicket = OpenSession(account),
            EntityToken = new EntityTokenResponse { Entity = new EntityKey { Id = account.EntityId, Type = PlayerEntityType } },
            InfoResultPayload = info == null ? null : new GetPlayerCombinedInfoResultPayload
            {
                PlayerProfile = info.GetPlayerProfile ? new PlayerProfileModel { DisplayName = account.DisplayName } : null
            }
        };

        /// <summary>The client keeps the player of a login's answer before handing it on.</summary>
        static Action<LoginResult> LoggedIn(Action<LoginResult> resultCallback) => result =>
        {
            PlayFabSettings.staticPlayer.Set(result.PlayFabId, result.EntityToken.Entity.Id, result.EntityToken.Entity.Type, result.SessionTicket);
            resultCallback?.Invoke(result);
        };

        /// <summary>
        /// customData and extraHeaders are ignored in this stub; the PlayFab SDK hands customData
        /// back on the result and sends extraHeaders with the request.
        /// </summary>
        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("/Client/GetUserData", true, account => new GetUserDataResult { Data = Records(account.Data) }, resultCallback, errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("/Client/UpdateUserData", true, account =>
            {
                foreach (var pair in request.Data) account.Data[pair.Key] = pair.Value;
                return new UpdateUserDataResult();
            }, resultCallback, errorCallback);
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // Only the items are answered; PlayFab's inventory result also holds the player's
            // virtual currency balances.
            Call("/Client/GetUserInventory", true, account => new GetUserInventoryResult { Inventory = account.Inventory }, resultCallback, errorCallback);
        }

        /// <summary>Takes uses off an item instance; an instance with no uses left leaves the inventory.</summary>
        public static void ConsumeItem(ConsumeItemRequest request, Action<ConsumeItemResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("/Client/ConsumeItem", true, account =>
            {
                var item = account.Inventory.Find(i => i.ItemInstanceId == request.ItemInstanceId)
                    ?? throw new Failure(PlayFabErrorCode.ItemNotFound, "Item instance " + request.ItemInstanceId + " not found");
                if (item.RemainingUses == null || item.RemainingUses < request.ConsumeCount)
                    throw new Failure(PlayFabErrorCode.NoRemainingUses, "Item instance " + request.ItemInstanceId + " has not enough uses");
                item.RemainingUses -= request.ConsumeCount;
                if (item.RemainingUses == 0) account.Inventory.Remove(item);
                return new ConsumeItemResult { RemainingUses = item.RemainingUses.Value };
            }, resultCallback, errorCallback);
        }

        public static void GetAllUsersCharacters(ListUsersCharactersRequest request, Action<ListUsersCharactersResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("/Client/GetAllUsersCharacters", true, account => new ListUsersCharactersResult
            {
                Characters = Player(account, request.PlayFabId).Characters
                    .Select(c => new CharacterResult { CharacterId = c.CharacterId, CharacterName = c.CharacterName, CharacterType = c.CharacterType }).ToList()
            }, resultCallback, errorCallback);
        }

        public static void GetCharacterReadOnlyData(GetCharacterDataRequest request, Action<GetCharacterDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("/Client/GetCharacterReadOnlyData", true, account =>
            {
                var character = Player(account, request.PlayFabId).Characters.Find(c => c.CharacterId == request.CharacterId)
                    ?? throw new Failure(PlayFabErrorCode.CharacterNotFound, "Character " + request.CharacterId + " not found");
                return new GetCharacterDataResult { Data = Records(character.ReadOnlyData) };
            }, resultCallback, errorCallback);
        }

        /// <summary>The player a request names, or the logged-in one when it names none.</summary>
        static Account Player(Account account, string playFabId)
            => playFabId == null ? account : ByPlayFabId(playFabId) ?? throw new Failure(PlayFabErrorCode.AccountNotFound, "User not found");

        static Dictionary<string, UserDataRecord> Records(Dictionary<string, string> data)
            => data.ToDictionary(p => p.Key, p => new UserDataRecord { Value = p.Value });
    }
}
