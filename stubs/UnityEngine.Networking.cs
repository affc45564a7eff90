// Stand-in for UnityEngine.Networking's UnityWebRequest (part of Unity, not served by any registry):
// SendWebRequest does the request at once, over HttpClient for http(s) URLs and from disk for file:// URLs.
namespace UnityEngine.Networking
{
    public class UploadHandlerRaw
    {
        public byte[] data;

        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandlerBuffer
    {
        public string text;
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        static HttpClient client = new HttpClient();
        Uri uri;
        string method;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        public UploadHandlerRaw uploadHandler;
        public DownloadHandlerBuffer downloadHandler;
        public Result result;
        public string error;

        public bool isNetworkError
        {
            get { return result == Result.ConnectionError; }
        }

        public UnityWebRequest(string url, string method)
        {
            uri = new Uri(url);
            this.method = method;
        }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        /// <summary>
        /// Runs the whole request before returning and returns the request itself; Unity's
        /// SendWebRequest starts it and returns an operation that completes on later frames.
        /// </summary>
        public UnityWebRequest SendWebRequest()
        {
            try
            {
                if (uri.IsFile)
                {
                    // With no downloadHandler set this throws NullReferenceException, where Unity
                    // sends the request and just keeps no body.
                    downloadHandler.text = File.ReadAllText(uri.LocalPath);
                    result = Result.Success;
                    return this;
                }
                HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), uri);
                if (uploadHandler != null)
                {
                    request.Content = new ByteArrayContent(uploadHandler.data);
                }
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    {
                        request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                HttpResponseMessage response = client.Send(request);
                downloadHandler.text = response.Content.ReadAsStringAsync().Result;
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                error = response.IsSuccessStatusCode ? null : "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) when (e is IOException || e is HttpRequestException)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
            return this;
        }

        public void Dispose()
        {
        }
    }
}
