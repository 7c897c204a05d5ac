// Stand-in for NGUI 2.x ByteReader: reads a text asset; ReadDictionary parses "key = value" lines
// (blank lines and lines starting with "//" are skipped; keys and values are trimmed; a later key wins).
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class ByteReader
{
	readonly byte[] mBuffer;

	public ByteReader(byte[] bytes)
	{
		mBuffer = bytes ?? new byte[0];
	}

	public ByteReader(TextAsset asset)
	{
		mBuffer = asset.bytes ?? new byte[0];
	}

	public Dictionary<string, string> ReadDictionary()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		using (StreamReader reader = new StreamReader(new MemoryStream(mBuffer), Encoding.UTF8, true))
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("//")) continue;
				int eq = line.IndexOf('=');
				if (eq <= 0) continue;
				dict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
		return dict;
	}
}
