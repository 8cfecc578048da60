// Stand-in for the engine's WWW: http:// through HttpClient (which honours the http_proxy setting),
// file:// from disk; audioClip takes its length from the mp3, texture its size from the PNG.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		internal static int pending;
		internal static readonly AutoResetEvent finished = new AutoResetEvent(false);

		public readonly string url;
		byte[] data;
		string err;
		volatile bool done;
		long received, total = -1;
		AudioClip clip;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				string path = url.Substring("file://".Length);
				try { data = File.ReadAllBytes(path); }
				catch (Exception) { err = "Couldn't open file " + path; }
				done = true;
				return;
			}
			Interlocked.Increment(ref pending);
			Task.Run(() => Fetch(postData, headers));
		}

		async Task Fetch(byte[] postData, Hashtable headers)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null) foreach (DictionaryEntry h in headers) req.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value);
				using (HttpResponseMessage resp = await http.SendAsync(req, HttpCompletionOption.ResponseHeadersRead))
				{
					if (!resp.IsSuccessStatusCode)
					{
						err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
						return;
					}
					total = resp.Content.Headers.ContentLength ?? -1;
					using (Stream s = await resp.Content.ReadAsStreamAsync())
					using (MemoryStream ms = new MemoryStream())
					{
						byte[] buf = new byte[81920];
						int n;
						while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0)
						{
							ms.Write(buf, 0, n);
							Interlocked.Add(ref received, n);
						}
						data = ms.ToArray();
					}
				}
			}
			catch (Exception e)
			{
				err = e.InnerException?.Message ?? e.Message;
			}
			finally
			{
				done = true;
				Interlocked.Decrement(ref pending);
				finished.Set();
			}
		}

		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : total > 0 ? (float)Interlocked.Read(ref received) / total : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done && err == null && data != null ? data : new byte[0]; } }

		public AudioClip audioClip
		{
			get
			{
				if (clip != null || !done) return clip ?? new AudioClip(Path.GetFileName(url), 0) { isReadyToPlay = false };
				clip = new AudioClip(Path.GetFileName(url), 0) { isReadyToPlay = false };
				if (err == null && data != null)
				{
					try
					{
						using (NLayer.MpegFile mp3 = new NLayer.MpegFile(new MemoryStream(data)))
						{
							clip.length = (float)mp3.Duration.TotalSeconds;
							clip.isReadyToPlay = clip.length > 0;
						}
					}
					catch (Exception) { }
				}
				return clip;
			}
		}

		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				return tex;
			}
		}

		/// <summary>
		/// Only drops the downloaded bytes and does not stop a running fetch, unlike Unity, which
		/// aborts a download in progress.
		/// </summary>
		public void Dispose() { data = null; }
	}

	public sealed class WWWForm
	{
		readonly StringBuilder fields = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (fields.Length > 0) fields.Append('&');
			fields.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value));
		}

		public byte[] data { get { return Encoding.ASCII.GetBytes(fields.ToString()); } }
	}
}
