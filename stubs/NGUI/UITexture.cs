// Stand-in for NGUI 2.x UITexture: a widget showing a whole texture (nothing is drawn).
public class UITexture : UIWidget
{
}
