using System.Collections.Generic;

/// <summary>
/// The answer to a WebServicesManager request: which request it answers, whether the service was reached and answered
/// with a JSON object, and that object's members (strings, numbers as double, bools, null, nested objects as
/// Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;).
/// </summary>
public class WebServicesManagerResponse
{
	public string requestID;
	public bool success;
	public Dictionary<string, object> JSON;

	public WebServicesManagerResponse(string pRequestID, bool pSuccess, Dictionary<string, object> pJSON)
	{
		requestID = pRequestID;
		success = pSuccess;
		JSON = pJSON != null ? pJSON : new Dictionary<string, object>();
	}
}
