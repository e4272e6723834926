// Stand-in for the Unity engine (host): a download from a file: path or a loopback http URL, in the
// background; a coroutine that yields it waits until it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly Task m_Task;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        AssetBundle m_Bundle;

        public WWW(string url)
        {
            this.url = url;
            m_Task = Task.Run(Fetch);
        }

        public string url { get; }
        public bool isDone { get { return m_Task.IsCompleted; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        /// <summary>Null on success; set once done when the download failed.</summary>
        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
        public string text { get { return new StreamReader(new MemoryStream(bytes)).ReadToEnd(); } }
        /// <summary>The downloaded image, as a blank placeholder named after the URL's last part.</summary>
        public Texture2D texture { get { return new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(url) }; } }

        /// <summary>The download as an asset bundle (a placeholder whose contents are not read); null until done or on error.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (!isDone || m_Error != null) return null;
                if (m_Bundle == null) m_Bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(url) };
                return m_Bundle;
            }
        }

        public void Dispose() { }

        async Task Fetch()
        {
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    string path = url.Substring(5);
                    if (path.StartsWith("//")) path = path.Substring(2);
                    path = Uri.UnescapeDataString(path);
                    if (!Path.IsPathRooted(path)) path = Path.Combine(AppContext.BaseDirectory, path);
                    if (!File.Exists(path))
                    {
                        m_Error = "Couldn't open file " + path;
                        return;
                    }
                    m_Bytes = File.ReadAllBytes(path);
                    return;
                }
                if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                {
                    m_Error = "Unsupported URL";
                    return;
                }
                if (!uri.IsLoopback)
                {
                    m_Error = "Couldn't resolve host '" + uri.Host + "'";
                    return;
                }
                using (HttpResponseMessage response = await s_Http.GetAsync(uri))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        return;
                    }
                    m_Bytes = await response.Content.ReadAsByteArrayAsync();
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }
    }
}
