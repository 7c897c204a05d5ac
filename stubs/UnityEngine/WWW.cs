// Stand-in for UnityEngine.WWW (Unity 4): file:// URLs read the local file, any other URL fails (no server can be had).
// A file:// URL reads its file at once (text, bytes; an error when it is missing). The art is missing, so for a file://
// URL assetBundle is a placeholder bundle (see AssetBundle) and audioClip a 1 s placeholder clip, file or no file.
using System;
using System.IO;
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
				string host = Uri.TryCreate(address, UriKind.Absolute, out uri) ? uri.Host : address;
				failure = "Couldn't resolve host '" + host + "'";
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
					bundle = new AssetBundle(Resources.FileName(LocalPath(address)));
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
