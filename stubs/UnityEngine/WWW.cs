// Part of the stand-in for the engine's scripting API: WWW and WWWForm. A file:// URL reads the
// file at once (a missing file gives no bytes); an http(s):// URL makes a real request in the
// background (GET, or POST of the form's fields as application/x-www-form-urlencoded) and is done
// when the answer is in (a failed request gives no bytes); EngineHost.Hosts can point a name at
// this machine. A coroutine that yields a WWW waits until it is done (IYieldWait). The texture,
// audioClip and movie are made from the loaded bytes and named after the file; Dispose lets the bytes go.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly StringBuilder fields = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (fields.Length > 0) fields.Append('&');
			fields.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		internal byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }
	}

	public sealed class WWW : IYieldWait, IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		readonly string url;
		Task<byte[]> request;
		byte[] body;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) ReadFile();
			else request = Fetch(new HttpRequestMessage(HttpMethod.Get, Resolve(url)));
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, Resolve(url));
			message.Content = new ByteArrayContent(form.data);
			message.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
			request = Fetch(message);
		}

		/// <summary>The URL as the host's name table (EngineHost.Hosts) points it.</summary>
		static string Resolve(string url)
		{
			foreach (var h in EngineHost.Hosts) if (url.StartsWith(h.Key, StringComparison.OrdinalIgnoreCase)) return h.Value + url.Substring(h.Key.Length);
			return url;
		}

		/// <summary>
		/// "file://" is cut off; the rest is taken as it stands if that file exists, else without its
		/// leading slashes, so "file:///C:/x", "file:////abs/x" and "file:///rel/x" all work.
		/// </summary>
		void ReadFile()
		{
			string path = url.Substring(5);
			if (path.StartsWith("//")) path = path.Substring(2);
			if (!File.Exists(path)) path = path.TrimStart('/');
			if (File.Exists(path)) body = File.ReadAllBytes(path);
		}

		static async Task<byte[]> Fetch(HttpRequestMessage message)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(message).ConfigureAwait(false))
					return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>Lets the loaded bytes go: what is read after it is empty.</summary>
		public void Dispose()
		{
			request = null;
			body = null;
		}

		bool IYieldWait.IsDone { get { return request == null || request.IsCompleted; } }

		/// <summary>The file's or the answer's bytes; none while loading or after a failure.</summary>
		byte[] bytes { get { return (request == null ? body : request.IsCompleted ? request.Result : null) ?? new byte[0]; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		string FileName { get { return Path.GetFileNameWithoutExtension(url); } }

		/// <summary>A texture of the image's size (core's Texture2D.LoadImage: PNG or JPEG, else 8x8).</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				t.name = FileName;
				return t;
			}
		}

		public AudioClip audioClip { get { return AudioClip.FromFile(FileName, bytes.Length); } }

		public MovieTexture movie { get { return new MovieTexture(audioClip); } }
	}
}
