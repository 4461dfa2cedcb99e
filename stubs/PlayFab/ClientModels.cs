// Stand-in for PlayFab.ClientModels: the requests and results of the client API calls the game
// makes, with the fields it sets and reads.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
    }

    public class LoginWithEmailAddressRequest
    {
        public string Email;
        public string Password;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetPlayerProfile;
        public bool GetUserAccountInfo;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public string SessionTicket;
        public EntityTokenResponse EntityToken;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class EntityTokenResponse
    {
        public EntityKey Entity;
    }

    public class EntityKey
    {
        public string Id;
        public string Type;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public PlayerProfileModel PlayerProfile;
    }

    public class PlayerProfileModel
    {
        public string DisplayName;
    }

    /// <summary>
    /// Empty in this stub, so a caller cannot ask for chosen keys or for another player's data; the
    /// PlayFab request has Keys and PlayFabId fields for that.
    /// </summary>
    public class GetUserDataRequest
    {
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult
    {
    }

    public class GetUserInventoryRequest
    {
    }

    public class GetUserInventoryResult
    {
        public List<ItemInstance> Inventory;
    }

    public class ItemInstance
    {
        public string ItemId;
        public string ItemInstanceId;
        public string ItemClass;
        public string DisplayName;
        public int? RemainingUses;
    }

    public class ConsumeItemRequest
    {
        public int ConsumeCount;
        public string ItemInstanceId;
    }

    /// <summary>
    /// Only RemainingUses is carried here; PlayFab's result also gives the ItemInstanceId.
    /// </summary>
    public class ConsumeItemResult
    {
        public int RemainingUses;
    }

    public class ListUsersCharactersRequest
    {
        public string PlayFabId;
    }

    public class ListUsersCharactersResult
    {
        public List<CharacterResult> Characters;
    }

    public class CharacterResult
    {
        public string CharacterId;
        public string CharacterName;
        public string CharacterType;
    }

    public class GetCharacterDataRequest
    {
        public string CharacterId;
        public string PlayFabId;
    }

    public class GetCharacterDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }
}
