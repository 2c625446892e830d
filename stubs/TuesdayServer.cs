// Stands in for the game's weekly-puzzle ("Tuesday") web server: answers its URLs on 127.0.0.1 from the files in TuesdayServer/; the games list names the calling game where it says {self}.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace Stubs
{
	public class TuesdayServer
	{
		static readonly DateTime firstTuesday = new DateTime(2016, 1, 5, 0, 0, 0, DateTimeKind.Utc);

		public string baseUrl, gameName;
		TcpListener listener;
		string folder = Path.Combine(AppContext.BaseDirectory, "TuesdayServer");

		public static TuesdayServer start(string pGameName)
		{
			TuesdayServer lServer = new TuesdayServer { gameName = pGameName };
			lServer.listener = new TcpListener(IPAddress.Loopback, 0);
			lServer.listener.Start();
			lServer.baseUrl = "http://127.0.0.1:" + ((IPEndPoint)lServer.listener.LocalEndpoint).Port + "/";
			Task.Run(lServer.accept);
			return lServer;
		}

		public void stop()
		{
			listener.Stop();
		}

		async Task accept()
		{
			while (true)
			{
				TcpClient lClient;
				try
				{
					lClient = await listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => serve(lClient));
			}
		}

		void serve(TcpClient pClient)
		{
			using (pClient)
			{
				NetworkStream lStream = pClient.GetStream();
				StreamReader lReader = new StreamReader(lStream, Encoding.ASCII);
				string[] lRequest = (lReader.ReadLine() ?? "").Split(' ');
				while (!string.IsNullOrEmpty(lReader.ReadLine())) {}
				byte[] lBody = answer(new Uri(new Uri(baseUrl), lRequest.Length > 1 ? lRequest[1] : "/"));
				string lHead = (lBody != null ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + (lBody ?? notFound).Length + "\r\nConnection: close\r\n\r\n";
				lStream.Write(Encoding.ASCII.GetBytes(lHead));
				lStream.Write(lBody ?? notFound);
			}
		}

		static readonly byte[] notFound = Encoding.ASCII.GetBytes("Error");

		byte[] answer(Uri pUri)
		{
			int lWeek = (DateTime.UtcNow - firstTuesday).Days / 7 + 1;
			switch (Path.GetFileName(pUri.AbsolutePath))
			{
				case "getTuesdayWeek.php":
					return Encoding.UTF8.GetBytes(lWeek.ToString());
				case "nextTuesday.php":
					return Encoding.UTF8.GetBytes(((int)(firstTuesday.AddDays(7 * lWeek) - DateTime.UtcNow).TotalSeconds).ToString());
				case "tuesdaycross.php":
				case "tuesdaycrossbyweek.php":
					int.TryParse(HttpUtility.ParseQueryString(pUri.Query)["id"], out int lId);
					return lId >= 1 && lId <= 9 ? xml(File.ReadAllText(Path.Combine(folder, "level_" + lId + ".xml"))) : null;
				case "getAndroidGames.php":
				case "getIOSGames.php":
					return xml(File.ReadAllText(Path.Combine(folder, "games.xml")).Replace("{base}", baseUrl).Replace("{self}", gameName));
				case "icon.png":
					return File.ReadAllBytes(Path.Combine(folder, "icon.png"));
			}
			return null;
		}

		static byte[] xml(string pText)
		{
			return Encoding.UTF8.GetBytes("\n" + pText);
		}
	}
}
