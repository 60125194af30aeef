// Stand-in for UnityEngine.Networking's UnityWebRequest and UnityEngine's WWWForm/AsyncOperation, over HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Done when its task ends; Engine.Step waits for pending ones before each frame.</summary>
    public class AsyncOperation
    {
        /// <summary>
        /// Requests run on a shared HttpClient, and Engine.Step blocks until every pending one
        /// ends, so each is done by the next frame rather than possibly over several frames as in
        /// Unity.
        /// </summary>
        static readonly List<Task> pending = new List<Task>();
        readonly Task task;

        internal AsyncOperation(Task task)
        {
            this.task = task;
            pending.Add(task);
        }

        public bool isDone => task.IsCompleted;

        internal static void WaitPending()
        {
            Task.WaitAll(pending.ToArray());
            pending.Clear();
        }
    }

    /// <summary>Form fields sent URL-encoded.</summary>
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value) => fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly HttpRequestMessage message;
        Task task;

        UnityWebRequest(HttpMethod method, string url)
        {
            message = new HttpRequestMessage(method, url);
            downloadHandler = new DownloadHandler();
        }

        public DownloadHandler downloadHandler { get; private set; }

        /// <summary>The failure's message, or "HTTP/1.1 code reason" for an error status; null on success.</summary>
        public string error { get; private set; }

        public bool isDone => task != null && task.IsCompleted;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(HttpMethod.Get, uri);

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest request = new UnityWebRequest(HttpMethod.Post, uri);
            request.message.Content = new ByteArrayContent(formData.data);
            request.message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            return request;
        }

        /// <summary>
        /// Content headers such as Content-Type are refused by these request headers and dropped
        /// silently, whereas Unity applies them.
        /// </summary>
        public void SetRequestHeader(string name, string value) => message.Headers.TryAddWithoutValidation(name, value);

        public AsyncOperation Send()
        {
            task = Receive();
            return new AsyncOperation(task);
        }

        async Task Receive()
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(message).ConfigureAwait(false))
                {
                    downloadHandler.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public void Dispose() => message.Dispose();
    }
}
