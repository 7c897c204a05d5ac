// Stand-in for UnityEngine.WWW (Unity 4): file:// URLs read the local file; an http:// URL on this machine (127.0.0.1,
// localhost: the web-service stand-in, stubs/WebServices) is really fetched with a GET, at once; any other host fails
// (no network here). An HTTP error status sets error ("403 Forbidden") and keeps the answer's body as text.
// A file:// URL reads its file at once (text, bytes; an error when it is missing). The art is missing, so for a file://
// URL assetBundle is a placeholder bundle (see AssetBundle) and audioClip a 1 s placeholder clip, file or no file; a
// bundle read from an existing file gives that file's text as its TextAssets.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly string address;
		readonly bool local;
		byte[] data = new byte[0];
		string failure;
		AssetBundle bundle;
		AudioClip clip;

		public WWW(string url)
		{
			address = url ?? "";
			if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				local = true;
				string path = LocalPath(address);
				try
				{
					data = File.ReadAllBytes(path);
				}
				catch (Exception)
				{
					failure = "Couldn't open file " + path;
				}
			}
			else
			{
				Uri uri;
				bool loopback = Uri.TryCreate(address, UriKind.Absolute, out uri) && uri.Scheme == Uri.UriSchemeHttp && uri.IsLoopback;
				if (loopback)
					Fetch(uri);
				else
					failure = "Couldn't resolve host '" + (uri != null ? uri.Host : address) + "'";
			}
		}

		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };

		void Fetch(Uri uri)
		{
			try
			{
				using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, uri)))
				{
					data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = "Couldn't connect to host '" + uri.Host + "': " + e.Message;
			}
		}

		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}

		public string error
		{
			get { return failure; }
		}

		public byte[] bytes
		{
			get { return data; }
		}

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(data);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (local && bundle == null)
					bundle = new AssetBundle(Resources.FileName(LocalPath(address)), failure == null ? text : null);
				return bundle;
			}
		}

		public AudioClip audioClip
		{
			get { return GetAudioClip(true, false, AudioType.OGGVORBIS); }
		}

		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			if (local && clip == null)
				clip = (AudioClip)Resources.Placeholder(address, Resources.FileName(LocalPath(address)), typeof(AudioClip));
			return clip;
		}

		public void Dispose()
		{
			data = new byte[0];
		}

		// "file:///C:/Game/x.txt" → "C:/Game/x.txt" on Windows; "file:////home/x.txt" → "/home/x.txt" elsewhere.
		static string LocalPath(string fileUrl)
		{
			string path = Uri.UnescapeDataString(fileUrl.Substring("file://".Length));
			if (Path.DirectorySeparatorChar == '\\')
				return path.TrimStart('/');
			return "/" + path.TrimStart('/');
		}
	}
}
