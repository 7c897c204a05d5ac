// The licence, serial and update checks (AuthorizationManager), against the web-service stand-in
// (stubs/WebServices) started here on a free loopback port. No test makes or stores a valid serial key.
using System;
using System.Collections.Generic;
using FolkTale.WebServices;
using UnityEngine;
using Xunit;

namespace FolkTale.Tests
{
	/// <summary>
	/// Tests in one xUnit collection run one at a time, so the process-wide environment variable
	/// set in The_serial_request_is_refused cannot be seen by another test of this collection while
	/// it is set.
	/// </summary>
	[Collection("Environment")]
	public class AuthorizationTests
	{
		// Stores the serial key (null: none), points WebServicesManager at the server, runs CheckForUpdates.
		static List<string> CheckForUpdates(WebServicesServer server, string serialKey)
		{
			// The key is stored after the reset and before Load, so the preference manager has it
			// when CheckForUpdates runs.
			Game.Reset();
			if (serialKey != null)
				PlayerPrefs.SetString("userSerialKey", serialKey);
			PreferenceManager.instance.Load();
			WebServicesManager.instance.serviceURL = server.Url;
			List<string> updates = new List<string>();
			// Each UpdateAvailable adds one "version address" entry, so a single entry means the
			// event fired once.
			AuthorizationManager.UpdateAvailable += (version, url) => updates.Add(version + " " + url);
			AuthorizationManager.instance.CheckForUpdates();
			// The list is read only after three frames, so an UpdateAvailable raised from the
			// reply during those frames is counted.
			Engine.RunFrames(3);
			return updates;
		}

		[Fact]
		public void A_newer_version_raises_UpdateAvailable_with_the_download_address()
		{
			if (Game.Isolate(this))
				return;
			using (WebServicesServer server = new WebServicesServer())
			{
				server.LatestVersion = "Folk Tale 0.2.0.0";
				server.DownloadFile = "FolkTale-0.2.0.0.zip";
				List<string> updates = CheckForUpdates(server, "any text");
				// The event gets the server's whole version string, product name included, and an
				// address ending in DownloadFile.
				Assert.Equal("Folk Tale 0.2.0.0 http://www.downloads.example/downloads/FolkTale-0.2.0.0.zip", Assert.Single(updates));
				// The single request sends the product name with its space encoded, an empty email
				// and GenerateMD5Hash of whatever key is stored, so an invalid key is still sent.
				Assert.Equal("/version.aspx?p=Folk%20Tale&email=&hash=" + AuthorizationManager.instance.GenerateMD5Hash("any text"),
					Assert.Single(server.Requests));
			}
		}

		[Fact]
		public void The_same_version_raises_nothing()
		{
			if (Game.Isolate(this))
				return;
			using (WebServicesServer server = new WebServicesServer())
			{
				Assert.Empty(CheckForUpdates(server, "any text"));
				Assert.Single(server.Requests);
				// LatestVersion is left at the server's default here, which must match the running
				// version: latestVersion takes the reply, yet no event fires.
				Assert.Equal(UserInterfaceManager.version, AuthorizationManager.latestVersion);
			}
		}

		[Fact]
		public void No_serial_key_no_request()
		{
			if (Game.Isolate(this))
				return;
			using (WebServicesServer server = new WebServicesServer())
			{
				server.LatestVersion = "Folk Tale 0.2.0.0";
				Assert.Empty(CheckForUpdates(server, null));
				// With no key stored, nothing is sent, even though the server offers a newer
				// version.
				Assert.Empty(server.Requests);
			}
		}

		[Fact]
		public void ValidateSerial_refuses_a_wrong_key()
		{
			if (Game.Isolate(this))
				return;
			Game.Reset();
			AuthorizationManager authorization = AuthorizationManager.instance;
			// A made-up key and an empty one are both refused for the same address and empty
			// second argument.
			Assert.False(authorization.ValidateSerial("player@example.com", "", "ABCD-EF01-2345-6789"));
			Assert.False(authorization.ValidateSerial("player@example.com", "", ""));
		}

		[Fact]
		public void IsEmailAddress_accepts_and_refuses_as_written()
		{
			if (Game.Isolate(this))
				return;
			Game.Reset();
			AuthorizationManager authorization = AuthorizationManager.instance;
			Assert.True(authorization.IsEmailAddress("player@example.com"));
			foreach (string refused in new[] { null, "", "a@b.co", "player.example.com", "player@example", "pla yer@example.com" })
				Assert.False(authorization.IsEmailAddress(refused), refused);
		}

		[Fact]
		public void The_serial_request_is_refused()
		{
			if (Game.Isolate(this))
				return;
			using (WebServicesServer server = new WebServicesServer())
			{
				Game.Reset();
				List<WebServicesManagerResponse> responses = new List<WebServicesManagerResponse>();
				WebServicesManager.ResponseReceived += responses.Add;
				Environment.SetEnvironmentVariable(WebServicesManager.ServiceURLVariable, server.Url); // as Player is pointed
				try
				{
					AuthorizationManager.instance.GenerateSerialRequest("player@example.com");
					Engine.RunFrames(3);
				}
				finally
				{
					// Cleared in finally so a failing request does not leave the variable set for
					// later tests in the process.
					Environment.SetEnvironmentVariable(WebServicesManager.ServiceURLVariable, null);
				}
				WebServicesManagerResponse response = Assert.Single(responses);
				Assert.Equal("GenerateSerialRequest", response.requestID);
				Assert.False(response.success);
				Assert.Equal("serial requests are refused", response.JSON["error"]);
				// The @ in the address is sent encoded as %40, and mac is sent empty.
				Assert.Equal("/serialrequest.aspx?email=player%40example.com&mac=", Assert.Single(server.Requests));
			}
		}
	}
}
