// Stand-in of Unity's UnityEngine.Networking: real HTTP through HttpClient, completed in the background and
// polled each frame. Setting WEB_SERVER (e.g. http://127.0.0.1:6565) sends every request to that server,
// keeping its path and query.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal class Response
    {
        public long code;
        public byte[] data = new byte[0];
        public string error;
        public bool networkError;
    }

    internal static class Web
    {
        internal static string Address(string url)
        {
            string server = Environment.GetEnvironmentVariable("WEB_SERVER");
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return url;
            return server.TrimEnd('/') + uri.PathAndQuery;
        }

        internal static async Task<Response> Fetch(string url, HttpMethod method, HttpContent content, CertificateHandler certificates)
        {
            var handler = new HttpClientHandler();
            if (certificates != null)
            {
                handler.ServerCertificateCustomValidationCallback = (m, cert, chain, errors) => certificates.Validate(cert.GetRawCertData());
            }
            // Requests give up after 30 seconds, while UnityWebRequest has no timeout by default.
            using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
            try
            {
                using HttpResponseMessage r = await client.SendAsync(new HttpRequestMessage(method, Address(url)) { Content = content });
                var res = new Response { code = (long)r.StatusCode, data = await r.Content.ReadAsByteArrayAsync() };
                if (!r.IsSuccessStatusCode) res.error = "HTTP/1.1 " + res.code + " " + r.ReasonPhrase;
                return res;
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                return new Response { networkError = true, error = "Cannot connect to destination host" };
            }
        }

        internal static Response ReadFile(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            return File.Exists(path) ? new Response { code = 200, data = File.ReadAllBytes(path) } : new Response { error = "File not found" };
        }
    }

    public class CertificateHandler
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;
        internal bool Validate(byte[] certificateData) => ValidateCertificate(certificateData);
    }

    public class DownloadHandler
    {
        internal Response response;
        public bool isDone => response != null;
        internal byte[] data => response?.data;
        public string text => response == null ? null : Encoding.UTF8.GetString(response.data);
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>
        /// The texture has only the width and height read by Texture2D.Load and no pixels; Unity
        /// decodes the image.
        /// </summary>
        public Texture2D texture => Texture2D.Load(data);
        public static Texture2D GetContent(UnityWebRequest www) => ((DownloadHandlerTexture)www.downloadHandler).texture;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest request;
        public override bool isDone => request.isDone;
    }

    public class UnityWebRequest : IDisposable
    {
        readonly HttpMethod method;
        readonly HttpContent content;
        Task<Response> task;

        readonly string url;
        public CertificateHandler certificateHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone => task != null && task.IsCompleted && Finish();
        public bool isNetworkError => isDone && task.Result.networkError;
        public bool isHttpError => isDone && !task.Result.networkError && task.Result.code >= 400;
        public string error => isDone ? task.Result.error : null;

        internal UnityWebRequest(string url, HttpMethod method, HttpContent content, DownloadHandler handler)
        {
            this.url = url;
            this.method = method;
            this.content = content;
            downloadHandler = handler;
        }

        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(uri, HttpMethod.Post, new FormUrlEncodedContent(formData.fields), new DownloadHandler());

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task = Web.Fetch(url, method, content, certificateHandler);
            return new UnityWebRequestAsyncOperation { request = this };
        }

        bool Finish()
        {
            downloadHandler.response = task.Result;
            return true;
        }

        /// <summary>
        /// Does nothing here; Unity frees the request's native resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, HttpMethod.Get, null, new DownloadHandlerTexture());
    }
}
