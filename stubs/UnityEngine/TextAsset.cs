// Stand-in for UnityEngine.TextAsset (Unity 4): a text file asset; the host (or a placeholder load) makes one from a string.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string content;

		// Host side: a text asset holding this text (set name to name it).
		public TextAsset(string text)
		{
			content = text ?? "";
		}

		public string text
		{
			get { return content; }
		}

		// The text as UTF-8.
		public byte[] bytes
		{
			get { return Encoding.UTF8.GetBytes(content); }
		}
	}
}
