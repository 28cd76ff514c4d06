// Stand-in for UnityEngine.Networking (UnityWebRequest and its handlers): the request is the real
// HTTP call, made with HttpClient when it is sent, so the operation it returns is already done.
// HttpClient keeps no cookies: the game's own Cookie and Set-Cookie handling is what runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseCookies = false });

        readonly string url;
        readonly string method;
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> responseHeaders;

        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, "DELETE");

        /// <summary>No cookie cache is kept here (HttpClient's cookies are off), so there is nothing to clear.</summary>
        public static void ClearCookieCache() { }

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;

        /// <summary>The response's header of that name (any case); null before the response or if absent.</summary>
        public string GetResponseHeader(string name) =>
            responseHeaders != null && responseHeaders.TryGetValue(name, out string value) ? value : null;

        /// <summary>
        /// Sending blocks the calling thread until the whole body has arrived, and a second call
        /// sends the request again, whereas Unity throws an InvalidOperationException for a request
        /// that was already sent.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            using var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null) message.Content = new ByteArrayContent(uploadHandler.data);
            foreach (var header in requestHeaders)
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
            try
            {
                using HttpResponseMessage response = client.Send(message);
                byte[] body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                responseHeaders = response.Headers.Concat(response.Content.Headers)
                    .GroupBy(h => h.Key, StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => string.Join(", ", g.SelectMany(h => h.Value)), StringComparer.OrdinalIgnoreCase);
                if (downloadHandler != null) downloadHandler.data = body;
                if (response.IsSuccessStatusCode) result = Result.Success;
                else
                {
                    result = Result.ProtocolError;
                    error = $"HTTP/{response.Version} {(int)response.StatusCode} {response.ReasonPhrase}";
                }
            }
            catch (HttpRequestException)
            {
                result = Result.ConnectionError;
                error = "Cannot connect to destination host";
            }
            catch (TaskCanceledException)
            {
                // This timeout comes from HttpClient's default of 100 seconds, whereas Unity's
                // request has no timeout unless its timeout property is set.
                result = Result.ConnectionError;
                error = "Request timeout";
            }
            return new UnityWebRequestAsyncOperation();
        }

        /// <summary>
        /// Does nothing here, whereas Unity's Dispose also disposes the upload and download
        /// handlers unless told not to.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public abstract class UploadHandler : IDisposable
    {
        internal byte[] data;
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public abstract class DownloadHandler
    {
        internal byte[] data;
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }
}
