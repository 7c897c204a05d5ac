// Stand-in for the publisher's web services, as a program:
// `dotnet run --project stubs/WebServices -- [PORT] [LATEST VERSION] [DOWNLOAD FILE]` serves them on 127.0.0.1 (port 0
// or none: any free port), prints the address to give the game in FOLKTALE_WEBSERVICES_URL, and stops at the end of
// standard input.
using System;

namespace FolkTale.WebServices
{
	static class Program
	{
		static void Main(string[] args)
		{
			using (WebServicesServer server = new WebServicesServer(args.Length > 0 ? int.Parse(args[0]) : 0))
			{
				if (args.Length > 1)
					server.LatestVersion = args[1];
				if (args.Length > 2)
					server.DownloadFile = args[2];
				Console.WriteLine(server.Url);
				while (Console.ReadLine() != null)
				{
				}
			}
		}
	}
}
