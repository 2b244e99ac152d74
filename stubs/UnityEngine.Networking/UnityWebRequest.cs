// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity web requests): logs the request and its body; nothing is sent, the operation is done at once.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] bytes;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { bytes = data; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public override bool isDone { get { return true; } }
    }

    public class UnityWebRequest
    {
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public string url { get; set; }
        public string method { get; set; }
        public bool useHttpContinue { get; set; }
        public bool chunkedTransfer { get; set; }
        public int redirectLimit { get; set; }
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public UnityWebRequest(string url)
        {
            this.url = url;
            method = "GET";
        }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        /// <summary>No network here: logs what would be sent and returns an operation that is already done.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string body = uploadHandler == null || uploadHandler.bytes == null ? "" : Encoding.UTF8.GetString(uploadHandler.bytes);
            Debug.Log("[web] " + method + " " + url + " " + string.Join(" ", headers.Select(h => h.Key + ": " + h.Value)) + " body " + body);
            return new UnityWebRequestAsyncOperation();
        }
    }
}
