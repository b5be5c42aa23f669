// Stands in for UnityEngine.WWW: fetches file:// and loopback http:// addresses in the background; any other host fails as unreachable.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        // No redirects (they could lead off this machine) and no proxy.
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false });

        readonly string address;
        volatile bool finished;
        byte[] data;
        string failure;
        AssetBundle bundle;
        Texture2D image;

        public WWW(string url)
        {
            address = url;
            Task.Run(() => Fetch());
        }

        /// <summary>
        /// The version is ignored and nothing is cached, so each call fetches anew, unlike Unity,
        /// which keeps downloaded bundles in its cache by version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        void Fetch()
        {
            try
            {
                Uri uri = new Uri(address);
                if (uri.IsFile)
                {
                    data = File.ReadAllBytes(uri.LocalPath);
                }
                else if ((uri.Scheme == "http" || uri.Scheme == "https") && uri.IsLoopback)
                {
                    using (HttpResponseMessage response = client.GetAsync(uri).GetAwaiter().GetResult())
                    {
                        data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        if (!response.IsSuccessStatusCode)
                        {
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                else
                {
                    failure = "Couldn't resolve host '" + uri.Host + "'";
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            finished = true;
        }

        public string url
        {
            get { return address; }
        }

        public bool isDone
        {
            get { return finished; }
        }

        /// <summary>
        /// Jumps from 0 to 1 only when the fetch ends, unlike Unity, which reports partial progress
        /// while downloading.
        /// </summary>
        public float progress
        {
            get { return finished ? 1f : 0f; }
        }

        public override bool keepWaiting
        {
            get { return !finished; }
        }

        public string error
        {
            get { return finished ? failure : null; }
        }

        public byte[] bytes
        {
            get { return finished && data != null ? data : new byte[0]; }
        }

        public string text
        {
            get
            {
                byte[] b = bytes;
                bool bom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF;
                return bom ? Encoding.UTF8.GetString(b, 3, b.Length - 3) : Encoding.UTF8.GetString(b);
            }
        }

        // A blank texture of the downloaded image's size (read from a PNG or JPEG header); 8x8
        // like Unity's question-mark image when the data is not an image.
        public Texture2D texture
        {
            get
            {
                if (image == null && finished)
                {
                    int width = 8;
                    int height = 8;
                    ImageSize(bytes, ref width, ref height);
                    image = new Texture2D(width, height);
                }
                return image;
            }
        }

        static void ImageSize(byte[] b, ref int width, ref int height)
        {
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                return;
            }
            if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8)
            {
                return;
            }
            int i = 2;
            while (i + 9 < b.Length && b[i] == 0xFF)
            {
                int marker = b[i + 1];
                int length = (b[i + 2] << 8) | b[i + 3];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    height = (b[i + 5] << 8) | b[i + 6];
                    width = (b[i + 7] << 8) | b[i + 8];
                    return;
                }
                i += 2 + length;
            }
        }

        // Unity bundles cannot be opened here: a finished download gives a handle only.
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && finished && failure == null)
                {
                    bundle = new AssetBundle();
                }
                return bundle;
            }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+");
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString((s ?? string.Empty).Replace('+', ' '));
        }
    }
}
