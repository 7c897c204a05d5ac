// Stand-in for NGUI 2.x UISprite: holds the name of the atlas sprite it shows.
public class UISprite : UIWidget
{
	string mSpriteName = "";

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}
