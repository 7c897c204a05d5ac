// Stand-in for the publisher's web services that WebServicesManager asks: an HTTP server on 127.0.0.1.
// version.aspx (the update check) answers the latest version from its own data; serialrequest.aspx (the licence
// service) always refuses with 403; any other path is 404. Each request's path and query are kept in Requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace FolkTale.WebServices
{
	public sealed class WebServicesServer : IDisposable
	{
		// The service's own data: the latest version of the game and the file to download it from.
		public const string DefaultLatestVersion = "Folk Tale 0.1.0.0";
		public const string DefaultDownloadFile = "FolkTale-0.1.0.0.zip";

		readonly TcpListener listener;
		readonly Thread thread;
		readonly List<string> requests = new List<string>();

		public string LatestVersion = DefaultLatestVersion;
		public string DownloadFile = DefaultDownloadFile;

		// Starts serving at once on 127.0.0.1 at this port (0: any free port).
		public WebServicesServer(int port = 0)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true, Name = "WebServicesServer" };
			thread.Start();
		}

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		// The root address to give WebServicesManager (its serviceURL, or FOLKTALE_WEBSERVICES_URL).
		public string Url
		{
			get { return "http://127.0.0.1:" + Port + "/"; }
		}

		public string[] Requests
		{
			get { lock (requests) return requests.ToArray(); }
		}

		public void Dispose()
		{
			listener.Stop();
			thread.Join(2000);
		}

		void Serve()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return; // stopped
				}
				using (client)
				{
					try
					{
						Answer(client.GetStream());
					}
					catch (IOException)
					{
					}
				}
			}
		}

		void Answer(NetworkStream stream)
		{
			stream.ReadTimeout = 5000;
			// "GET /version.aspx?p=Folk%20Tale&... HTTP/1.1", then headers up to an empty line (a GET has no body).
			string head = ReadHead(stream);
			string[] first = head.Split('\n')[0].Trim().Split(' ');
			string target = first.Length > 1 ? first[1] : "/";
			lock (requests) requests.Add(target);

			string path = target.Split('?')[0].TrimStart('/').ToLowerInvariant();
			int status;
			string body;
			if (path == "version.aspx")
			{
				status = 200;
				body = "{\"version\":" + Quote(LatestVersion) + ",\"downloadURL\":" + Quote(DownloadFile) + "}";
			}
			else if (path == "serialrequest.aspx")
			{
				status = 403;
				body = "{\"error\":\"serial requests are refused\"}";
			}
			else
			{
				status = 404;
				body = "{\"error\":\"no such service\"}";
			}

			byte[] content = Encoding.UTF8.GetBytes(body);
			string reason = status == 200 ? "OK" : status == 403 ? "Forbidden" : "Not Found";
			byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: application/json; charset=utf-8\r\n" +
				"Content-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(header, 0, header.Length);
			stream.Write(content, 0, content.Length);
		}

		static string ReadHead(Stream stream)
		{
			StringBuilder head = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) >= 0 && head.Length < 16384)
			{
				head.Append((char)b);
				if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n")
					break;
			}
			return head.ToString();
		}

		static string Quote(string s)
		{
			return "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}
	}
}
