// Stand-in for namespace PixelCrushers.DialogueSystem (Dialogue System for Unity): only imported by a `using` in SceneManagerLevel0.cs, so just the namespace exists.
namespace PixelCrushers.DialogueSystem
{
	internal static class NamespaceMarker
	{
	}
}
