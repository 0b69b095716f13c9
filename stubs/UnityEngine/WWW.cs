// Stand-in for UnityEngine.WWW (engine not available here): real HTTP with HttpClient on a background task; file:// and plain paths are read from disk.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();

		readonly string m_Url;
		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Texture2D m_Texture;

		public WWW(string url)
		{
			m_Url = url;
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				Task.Run(() => Fetch(new HttpRequestMessage(HttpMethod.Get, url)));
			else
				Task.Run(() => ReadFile(url));
		}

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			m_Url = url;
			var req = new HttpRequestMessage(HttpMethod.Post, url);
			req.Content = new ByteArrayContent(postData ?? new byte[0]);
			bool contentType = false;
			if (headers != null)
				foreach (DictionaryEntry h in headers)
				{
					string key = h.Key.ToString(), value = h.Value == null ? "" : h.Value.ToString();
					if (key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { req.Content.Headers.TryAddWithoutValidation(key, value); contentType = true; }
					else if (!req.Headers.TryAddWithoutValidation(key, value)) req.Content.Headers.TryAddWithoutValidation(key, value);
				}
			if (!contentType) req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			Task.Run(() => Fetch(req));
		}

		async Task Fetch(HttpRequestMessage req)
		{
			try
			{
				using (HttpResponseMessage resp = await s_Client.SendAsync(req).ConfigureAwait(false))
				{
					m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = "Couldn't connect to host (" + (e.InnerException ?? e).Message + ")";
			}
			finally { m_Done = true; }
		}

		void ReadFile(string url)
		{
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
			try { m_Bytes = File.ReadAllBytes(path); }
			catch (Exception) { m_Error = "Couldn't open file " + path; }
			finally { m_Done = true; }
		}

		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
		// No image decoding here: a blank texture stands for the downloaded image.
		public Texture2D texture { get { return m_Texture ?? (m_Texture = new Texture2D(8, 8)); } }

		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }

		/// <summary>
		/// This does nothing here, so a started request or file read keeps running on its
		/// background task after disposal, whereas Unity's Dispose aborts the download.
		/// </summary>
		public void Dispose() { }
	}
}
