// Stand-in for namespace Utils (library unknown): only imported by a `using` in AmbienceManager.cs, so just the namespace exists.
namespace Utils
{
	internal static class NamespaceMarker
	{
	}
}
