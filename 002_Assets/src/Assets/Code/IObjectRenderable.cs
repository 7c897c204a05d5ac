/// <summary>
/// A world object that screen-space widgets (mini status, names) follow: they are shown only while it is visible.
/// </summary>
public interface IObjectRenderable
{
	bool IsVisibleFromCamera();
}
