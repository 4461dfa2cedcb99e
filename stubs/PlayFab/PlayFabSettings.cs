// Stand-in for the PlayFab SDK's shared types: PlayFabSettings (title settings and the logged-in
// player), PlayFabAuthenticationContext, PlayFabError and PlayFabErrorCode.
namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static readonly PlayFabApiSettings staticSettings = new PlayFabApiSettings();
        /// <summary>The player of the last answered login; empty until then.</summary>
        public static readonly PlayFabAuthenticationContext staticPlayer = new PlayFabAuthenticationContext();
    }

    public class PlayFabApiSettings
    {
        public string TitleId;
    }

    public class PlayFabAuthenticationContext
    {
        public string PlayFabId;
        public string EntityId;
        public string EntityType;
        internal string ClientSessionTicket;

        internal void Set(string playFabId, string entityId, string entityType, string sessionTicket)
        {
            PlayFabId = playFabId;
            EntityId = entityId;
            EntityType = entityType;
            ClientSessionTicket = sessionTicket;
        }
    }

    public enum PlayFabErrorCode
    {
        AccountNotFound,
        ItemNotFound,
        NoRemainingUses,
        NotAuthenticated,
        CharacterNotFound,
        InvalidEmailOrPassword
    }

    public class PlayFabError
    {
        internal string ApiEndpoint;
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public string GenerateErrorReport() => ApiEndpoint + ": " + ErrorMessage;
    }
}
