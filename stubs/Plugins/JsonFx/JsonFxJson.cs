// Stand-in for namespace JsonFx.Json (JsonFx): only imported by a `using` in AmbienceManager.cs, so just the namespace exists.
namespace JsonFx.Json
{
	internal static class NamespaceMarker
	{
	}
}
