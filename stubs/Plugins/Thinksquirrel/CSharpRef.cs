// Stand-in for namespace Thinksquirrel.CSharpRef (Thinksquirrel): only imported by `using` in three NGUI screens, so just the namespace exists.
namespace Thinksquirrel.CSharpRef
{
	internal static class NamespaceMarker
	{
	}
}
