// Stand-in for the Playtomic analytics API's Playtomic_Response: the answer of a Playtomic call; here always unsuccessful, since the server can't be had.
namespace Playtomic
{
	public class Playtomic_Response
	{
		public bool Success;
		public int ErrorCode;

		public string ErrorDescription { get; private set; }

		internal Playtomic_Response(bool success, int errorCode, string errorDescription)
		{
			Success = success;
			ErrorCode = errorCode;
			ErrorDescription = errorDescription;
		}

		// Unsuccessful responses carry no values: a name gives an empty string.
		public string GetValue(string name)
		{
			return "";
		}

		internal static Playtomic_Response Unreachable()
		{
			return new Playtomic_Response(false, 1, "The Playtomic server cannot be reached (no network in this build)");
		}
	}
}
