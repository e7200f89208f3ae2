// Stand-in for Unity's WWW: an HTTP GET in the background. No request goes to the address a script
// names: the setting GAME_SERVER (or WWW.Server, default http://127.0.0.1:8080) replaces its
// scheme, host and port, keeping the path and query. Not Unity's code; see README.md.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        public static string Server = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8080";

        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private volatile bool done;

        private volatile float received;

        private byte[] data;

        private string failure;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            var original = new Uri(url);
            var target = new Uri(new Uri(Server), original.PathAndQuery);
            Task.Run(() => Fetch(target));
        }

        private async Task Fetch(Uri target)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(target, HttpCompletionOption.ResponseHeadersRead))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        return;
                    }
                    long? total = response.Content.Headers.ContentLength;
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (var buffer = new System.IO.MemoryStream())
                    {
                        var chunk = new byte[8192];
                        int n;
                        while ((n = await stream.ReadAsync(chunk, 0, chunk.Length)) > 0)
                        {
                            buffer.Write(chunk, 0, n);
                            if (total > 0)
                                received = (float)buffer.Length / total.Value;
                        }
                        data = buffer.ToArray();
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                received = 1;
                done = true;
            }
        }

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            get { return done ? 1 : received; }
        }

        /// <summary>Null while loading and on success; the failure's message otherwise.</summary>
        public string error
        {
            get { return done ? failure : null; }
        }

        public byte[] bytes
        {
            get { return done && data != null ? data : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>
        /// Empty, so the request keeps running and its result is kept, whereas Unity's Dispose
        /// aborts a download that is still in progress.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
