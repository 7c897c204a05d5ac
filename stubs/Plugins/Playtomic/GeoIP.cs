// Stand-in for the Playtomic analytics API's GeoIP: no network, so a lookup finishes at once and its response is unsuccessful.
using System.Collections;

namespace Playtomic
{
	public class GeoIP
	{
		public static IEnumerator Lookup()
		{
			yield break;
		}

		public static Playtomic_Response GetResponse(string section)
		{
			return Playtomic_Response.Unreachable();
		}
	}
}
