// Stand-in for NGUI 2.x UILabel: holds its text; its size is estimated from the text (no font is rendered).
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	// In units of the label's scale: a character is taken as half as wide as a line is high.
	public override Vector2 relativeSize
	{
		get
		{
			if (mText.Length == 0) return Vector2.zero;
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines)
				if (line.Length > longest) longest = line.Length;
			return new Vector2(longest * 0.5f, lines.Length);
		}
	}
}
