// Part of the stand-in for the Unity engine: WWW, a download of a file:// or http:// address run in
// the background; its state is polled (isDone, progress), and a coroutine yielding it waits until it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		long received, length;
		byte[] data = new byte[0];
		string failure;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) data = File.ReadAllBytes(new Uri(url).LocalPath);
					else
						using (var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
						using (var body = new MemoryStream())
						{
							Interlocked.Exchange(ref length, response.Content.Headers.ContentLength ?? 0);
							var stream = await response.Content.ReadAsStreamAsync();
							var buffer = new byte[16384];
							int n;
							while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
							{
								body.Write(buffer, 0, n);
								Interlocked.Add(ref received, n);
							}
							data = body.ToArray();
							if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
				}
				catch (Exception e)
				{
					failure = e.Message;
				}
				done = true;
			});
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		/// <summary>The share of the body received so far; 0 while its length is unknown, 1 when done.</summary>
		public float progress
		{
			get
			{
				long total = Interlocked.Read(ref length);
				return done ? 1f : total > 0 ? Math.Min(1f, (float)Interlocked.Read(ref received) / total) : 0f;
			}
		}
		/// <summary>Null unless the download has failed.</summary>
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
	}
}
