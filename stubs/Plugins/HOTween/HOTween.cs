// Stand-in for namespace Holoville.HOTween (HOTween): only imported by a `using` in SceneManagerLevel0.cs, so just the namespace exists.
namespace Holoville.HOTween
{
	internal static class NamespaceMarker
	{
	}
}
