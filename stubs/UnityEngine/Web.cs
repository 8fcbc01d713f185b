// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP request (POST with the form's data,
// GET without), done when the answer has come back; its text is the body, or "" on an error.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        byte[] body = new byte[0];
        string failure;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
                request.Content = new ByteArrayContent(postData);
            foreach (KeyValuePair<string, string> header in headers ?? new Dictionary<string, string>())
            {
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            Task.Run(() => Fetch(request));
        }

        async Task Fetch(HttpRequestMessage request)
        {
            try
            {
                HttpResponseMessage response = await client.SendAsync(request, cancel.Token);
                if (response.IsSuccessStatusCode)
                    body = await response.Content.ReadAsByteArrayAsync();
                else
                    failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }

        public bool isDone
        {
            get { return done; }
        }

        public string text
        {
            get { return done ? Encoding.UTF8.GetString(body) : string.Empty; }
        }

        // Null unless the request failed, as Unity's.
        public string error
        {
            get { return done ? failure : null; }
        }

        /// <summary>
        /// Empty in this stub, so the texture is left as it was, whereas Unity fills it with the
        /// downloaded image.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D tex)
        {
        }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value));
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); }
        }
    }
}
