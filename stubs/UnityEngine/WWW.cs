// Stand-in for the Unity engine's WWW: real HTTP through HttpClient; a request for a host that is not loopback goes to the server stand-in (STARTS_SERVER_URL), path and query kept.
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private const string ServerSetting = "STARTS_SERVER_URL";
        private const string ServerDefault = "http://127.0.0.1:8700/";
        private static readonly HttpClient client = new HttpClient();
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private readonly Task request;

        /// <summary>Starts a GET.</summary>
        public WWW(string url) : this(url, null)
        {
        }

        /// <summary>Starts a POST of postData, or a GET when it is null.</summary>
        public WWW(string url, byte[] postData)
        {
            Uri uri = new Uri(url);
            if (!uri.IsLoopback)
            {
                uri = new Uri(new Uri(Environment.GetEnvironmentVariable(ServerSetting) ?? ServerDefault), uri.PathAndQuery);
            }
            this.url = uri.ToString();
            this.request = this.Fetch(uri, postData);
        }

        public string url { get; private set; }

        public string text { get; private set; }

        /// <summary>Null on success; else the HTTP status or the reason the request failed.</summary>
        public string error { get; private set; }

        public bool isDone
        {
            get { return this.request.IsCompleted; }
        }

        public override bool keepWaiting
        {
            get { return !this.isDone; }
        }

        /// <summary>Cancels the request if it is still running.</summary>
        public void Dispose()
        {
            this.cancel.Cancel();
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            return WebUtility.UrlDecode(s);
        }

        private async Task Fetch(Uri uri, byte[] postData)
        {
            try
            {
                HttpRequestMessage message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (postData != null)
                {
                    message.Content = new ByteArrayContent(postData);
                }
                using (HttpResponseMessage response = await client.SendAsync(message, this.cancel.Token))
                {
                    this.text = await response.Content.ReadAsStringAsync(this.cancel.Token);
                    this.error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                this.text = string.Empty;
                this.error = e.Message;
            }
        }
    }
}
