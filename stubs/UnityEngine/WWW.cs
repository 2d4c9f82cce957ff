// Stand-in for the Unity engine's WWW and WWWForm: real HTTP through HttpClient (GET, form POST)
// and file:// reads, finished on a worker thread and polled with isDone as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		// Unity hands out a new dictionary each time: what a caller writes into it is not sent.
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)))); }
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();
		/// <summary>Called with each request's URL as it starts (the host prints server calls).</summary>
		public static Action<string> OnRequest;
		static int s_pending;
		/// <summary>How many requests are on their way.</summary>
		public static int pending { get { return s_pending; } }

		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		/// <summary>
		/// The headers argument is never used: requests go out without them, and a POST always
		/// carries the form content type, whereas Unity sends the headers given.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			OnRequest?.Invoke(url);
			System.Threading.Interlocked.Increment(ref s_pending);
			Task.Run(() => Fetch(postData));
		}

		async Task Fetch(byte[] postData)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					string path = Uri.UnescapeDataString(url.Substring(7));
					if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
					else m_error = "Couldn't open file " + path;
					return;
				}
				HttpResponseMessage res;
				if (postData == null) res = await s_client.GetAsync(url);
				else
				{
					var content = new ByteArrayContent(postData);
					content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
					res = await s_client.PostAsync(url, content);
				}
				foreach (var h in res.Headers.Concat(res.Content.Headers)) m_headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
				m_bytes = await res.Content.ReadAsByteArrayAsync();
				if (!res.IsSuccessStatusCode) m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (Exception e) { m_error = e.InnerException != null ? e.InnerException.Message : e.Message; }
			finally { m_done = true; System.Threading.Interlocked.Decrement(ref s_pending); }
		}

		public string url { get; private set; }
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// This is only 0 or 1 here; Unity reports values in between while a download runs.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public float uploadProgress { get { return m_done ? 1f : 0f; } }
		public int bytesDownloaded { get { return m_done ? m_bytes.Length : 0; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public Dictionary<string, string> responseHeaders { get { return m_done ? m_headers : new Dictionary<string, string>(); } }
		/// <summary>The picture downloaded, a blank texture named after its file.</summary>
		public Texture2D texture { get { return new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(url.Split('?')[0]) }; } }
		public AssetBundle assetBundle { get { return m_done && m_error == null ? new AssetBundle { name = Path.GetFileName(url) } : null; } }
		/// <summary>
		/// This does nothing here, so a running request goes on to its end; Unity's Dispose aborts
		/// it.
		/// </summary>
		public void Dispose() { }

		/// <summary>
		/// The version and crc are ignored here: every call starts a fresh download with no cache,
		/// unlike Unity.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}
}
