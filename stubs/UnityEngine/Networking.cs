// Stand-in for UnityEngine.Networking: UnityWebRequest does real HTTP through .NET's HttpClient.
// The request completes when SendWebRequest is called, so the coroutine waiting on it goes on the
// next frame.
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class UploadHandlerRaw
    {
        internal readonly byte[] data;
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandlerBuffer
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal void Finish() => Complete();
    }

    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient();
        readonly string url, method;
        readonly HttpRequestMessage message;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
            message = new HttpRequestMessage(new HttpMethod(method), url);
        }

        public UploadHandlerRaw uploadHandler { get; set; }
        public DownloadHandlerBuffer downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }

        public void SetRequestHeader(string name, string value)
        {
            // Unlike Unity, a Content-Type set by the caller is dropped here, and any upload body
            // is always sent as application/json.
            if (name == "Content-Type") return;
            message.Headers.TryAddWithoutValidation(name, value);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            try
            {
                if (uploadHandler != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data);
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/json");
                }
                using var response = client.Send(message);
                // A 4xx or 5xx status leaves error null here, while Unity sets error for such a
                // response.
                responseCode = (long)response.StatusCode;
                var body = response.Content.ReadAsStringAsync().Result;
                if (downloadHandler != null) downloadHandler.text = body;
            }
            catch (HttpRequestException e)
            {
                error = "Cannot connect to destination host";
                Debug.Log(method + " " + url + ": " + e.Message);
            }
            op.Finish();
            return op;
        }
    }
}
