/*
 * Handles licence checks and update checks. Authorize reads the stored email and serial key
 * through PreferenceManager, rebuilds the expected key with ValidateSerial from the email, the
 * machine MAC address and a fixed salt, and reports the result through the Authorization event.
 * Network requests go through WebServicesManager, whose ResponseReceived event is shared, so each
 * handler subscribes just before its request and unsubscribes when a response arrives; OnDestroy
 * removes both handlers as well.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class AuthorizationManager : MonoBehaviour
{
	public static event Action<bool> Authorization;
	public static event Action<string, string> UpdateAvailable;

	private static AuthorizationManager mInstance;
	private static bool mIsInitialized;

	public static string macAddress;
	public static string email;
	public static bool isAuthorized;

	public static string latestVersion;
	
	public static AuthorizationManager instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(AuthorizationManager)) as AuthorizationManager;
				
				if(mInstance == null)
				{
					GameObject managers = GameObject.Find("/Managers");
					
					if(managers == null) 
					{
						managers = new GameObject("Managers");
					}
					
					GameObject instance = new GameObject("AuthorizationManager");
					mInstance = instance.AddComponent<AuthorizationManager>();
					instance.transform.parent = managers.transform;
					DontDestroyOnLoad(instance);
				}
			}
			
			if(!mIsInitialized)
			{
				mInstance.Initialize();
			}
			return mInstance;
		}
	}

	/// <summary>
	/// These properties read PreferenceManager on every access, so they reflect the current stored
	/// values.
	/// </summary>
	public bool hasSerialKey { get { return !string.IsNullOrEmpty(PreferenceManager.instance.userSerialKey); }}
	public bool hasEmail { get { return !string.IsNullOrEmpty(PreferenceManager.instance.userEmail); }}
	public string serialKey { get { return PreferenceManager.instance.userSerialKey; }}

	public void Awake()
	{
		useGUILayout = false;
	}

	public void Initialize()
	{	
		if(mIsInitialized) return;

		Debug.Log("MAC->" + GetMachineMACAddress());

		mIsInitialized = true;
	}

	public void Authorize()
	{
		isAuthorized = true;

		if(hasSerialKey && hasEmail)
		{
			string macAddress = GetMachineMACAddress();
			if(!String.IsNullOrEmpty(macAddress))
			{			
				string email = PreferenceManager.instance.userEmail;
				string serialKey = PreferenceManager.instance.userSerialKey;

				if(ValidateSerial(email, macAddress, serialKey))
				{
					isAuthorized = true;
				}			
			}
		}

		// The event is raised on every call, with the final value of isAuthorized.
		if(Authorization != null)
		{
			Authorization(isAuthorized);
		}
	}

	/// <summary>
	/// Encodes the string as ASCII, so characters outside that range become '?' before hashing.
	/// Each of the 16 digest bytes is written as two lowercase hex digits, giving 32 characters.
	/// </summary>
	public string GenerateMD5Hash(string s)
	{
		MD5 md5 = MD5.Create();
		StringBuilder hash = new StringBuilder();
		
		ASCIIEncoding encoder = new ASCIIEncoding();
		byte[] combined = encoder.GetBytes(s);

		byte[] bytes = md5.ComputeHash(combined);
		foreach (byte b in bytes)
		{
			hash.Append(b.ToString("x2"));
		}
		return hash.ToString();
	}

	public void GenerateSerialRequest(string email)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["email"] = email;
		parameters["mac"] = GetMachineMACAddress();

		WebServicesManager.ResponseReceived += OnGenerateSerialRequestResponseReceived;
		StartCoroutine(WebServicesManager.instance.GetData("GenerateSerialRequest", "serialrequest.aspx", parameters));
	}

	public void OnDestroy()
	{
		WebServicesManager.ResponseReceived -= OnGenerateSerialRequestResponseReceived;
		WebServicesManager.ResponseReceived -= OnCheckForUpdatesResponseReceived;
		StopAllCoroutines();
	}

	/// <summary>
	/// Ignores the response and only unsubscribes, so the handler runs once per request.
	/// </summary>
	void OnGenerateSerialRequestResponseReceived(WebServicesManagerResponse response)
	{
		WebServicesManager.ResponseReceived -= OnGenerateSerialRequestResponseReceived;
	}

	public bool ValidateSerial(string email, string macAddress, string serialKey)
	{
		string serial = string.Empty;
		string keyStr = "SERIAL_KEY_SALT_PLACEHOLDER"; 
		
		// The hash is uppercased, then its last character is moved to the front; for example a
		// hash ending in "7" becomes "7" followed by the first 31 characters.
		string md5 = GenerateMD5Hash(email + macAddress + keyStr).ToUpper();
		md5 = md5.Substring(md5.Length - 1, 1) + md5.Substring(0, md5.Length - 1); 
	
		// The key is the first 16 characters of the rotated hash in four groups of four joined by
		// hyphens, 19 characters in all, and must match serialKey exactly, including case.
		serial += md5.Substring(0,4) + "-"; 
		serial += md5.Substring(4,4) + "-"; 
		serial += md5.Substring(8,4) + "-"; 
		serial += md5.Substring(12,4);
				
		md5 = serial;
		return (serialKey == md5);
	}

	public bool IsEmailAddress(string email)
	{
		if(String.IsNullOrEmpty(email)) return false;
		if(email.Length < 7) return false;
		if(!email.Contains("@")) return false;
		if(!email.Contains(".")) return false;
		if(email.Contains(" ")) return false;
		return true;
	}

	public string GetMachineMACAddress()
	{
		string macAddress = String.Empty;
		return macAddress;
	}

	public void CheckForUpdates()
	{
		if(!hasSerialKey) return;
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["p"] = "Folk Tale";
		parameters["email"] = email;
		// Sends a hash of the serial key rather than the key itself.
		parameters["hash"] = GenerateMD5Hash(serialKey);
	
		WebServicesManager.ResponseReceived += OnCheckForUpdatesResponseReceived;
		StartCoroutine(WebServicesManager.instance.GetData("CheckForUpdates", "http://update.example/version.aspx", parameters));
	}

	void OnCheckForUpdatesResponseReceived(WebServicesManagerResponse response)
	{
		// Unsubscribes on the first response it receives, then ignores it if it belongs to a
		// different request or failed.
		WebServicesManager.ResponseReceived -= OnCheckForUpdatesResponseReceived;

		if(response.requestID != "CheckForUpdates") return;
		if(!response.success) return;

		latestVersion = (string)response.JSON["version"];		
		string downloadURL = (string)response.JSON["downloadURL"];
		
		// Any difference in the version string, not only a higher version, counts as an available
		// update.
		if(latestVersion != UserInterfaceManager.version)
		{
			string url = "http://www.downloads.example/downloads/" + downloadURL;
			if(UpdateAvailable != null) UpdateAvailable(latestVersion, url);
		}
	}
	
	void OnApplicationQuit()
	{
		DestroyImmediate(gameObject);	
	}
}
