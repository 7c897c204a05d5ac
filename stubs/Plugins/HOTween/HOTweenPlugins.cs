// Stand-in for namespace Holoville.HOTween.Plugins (HOTween): only imported by a `using` in SceneManagerLevel0.cs, so just the namespace exists.
namespace Holoville.HOTween.Plugins
{
	internal static class NamespaceMarker
	{
	}
}
