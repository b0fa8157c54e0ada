// Stand-in for the two DX cluster websites, which can't be reached from here: an HTTP server on
// 127.0.0.1 that the app reaches as its http_proxy. From a spots file (one spot a line: time,
// spotter, frequency in kHz, DX call, comment) it serves, newest first and at most 50, the spots
// inside the band the URL names: ham-radio.ch's top_50_<MHz>_MHz.csv and dxsummit.fi's page.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Soltebex.HAM.DXCluster.Lite.Library.Callsign;

namespace DXClusterServer
{
	public class ClusterServer
	{
		record Spot(string Time, string Spotter, string Frequency, string Call, string Comment);

		// band as named by the CSV file, by dxsummit's customRange, and its edges in kHz
		static readonly (string Csv, string Summit, double Low, double High)[] Bands =
		{
			("1.8", "1819", 1800, 2000), ("3.5", "3537", 3500, 4000), ("5", "5100", 5250, 5450), ("7", "7", 7000, 7300),
			("10", "10", 10100, 10150), ("14", "14", 14000, 14350), ("18", "18", 18068, 18168), ("21", "21", 21000, 21450),
			("24", "24", 24890, 24990), ("28", "28", 28000, 29700), ("50", "50", 50000, 54000), ("70", "70", 70000, 71000),
			("144", "144", 144000, 148000), ("220", "220", 220000, 225000), ("430", "433", 430000, 440000)
		};

		readonly TcpListener listener;
		readonly string spotsFile;
		readonly CallsignHelper countries;

		public ClusterServer(string spotsFile, int port)
		{
			this.spotsFile = spotsFile;
			using (var prefixes = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", "FilteredPrefix.xml")))
				countries = new CallsignHelper(prefixes);
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Task.Run(Accept);
		}

		public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

		public void Stop() => listener.Stop();

		async Task Accept()
		{
			while (true)
			{
				TcpClient client;
				try { client = await listener.AcceptTcpClientAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Serve(client));
			}
		}

		/// <summary>Takes a proxy-style request (GET http://host/path HTTP/1.1) and answers it.</summary>
		void Serve(TcpClient client)
		{
			using (client)
			using (var stream = client.GetStream())
			{
				var reader = new StreamReader(stream, Encoding.ASCII);
				string[] request = (reader.ReadLine() ?? "").Split(' ');
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				// Only an absolute URL in the request line is answered, as a proxy receives it. A
				// plain path such as GET /CustomFilter.aspx gets 400, where a web server would
				// answer it.
				var (status, type, body) = request.Length == 3 && Uri.TryCreate(request[1], UriKind.Absolute, out var url) ? Answer(url) : ("400 Bad Request", "text/plain", "");
				byte[] content = Encoding.UTF8.GetBytes(body);
				byte[] head = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0}\r\nContent-Type: {1}; charset=utf-8\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n", status, type, content.Length));
				stream.Write(head);
				stream.Write(content);
			}
		}

		internal (string Status, string Type, string Body) Answer(Uri url)
		{
			var csv = Regex.Match(url.AbsolutePath, @"^/top_50_(.+)_MHz\.csv$");
			if (url.Host == "dxcluster.ham-radio.ch" && (csv.Success || url.AbsolutePath == "/top_50_all.csv"))
			{
				var spots = Spots(csv.Success ? Bands.FirstOrDefault(b => b.Csv == csv.Groups[1].Value) : default, csv.Success);
				if (spots == null)
					return ("404 Not Found", "text/plain", "");
				var lines = spots.Select(s => string.Join("^", s.Call, s.Frequency, s.Time + "Z", s.Spotter, s.Comment));
				return ("200 OK", "text/csv", "# DX spots, newest first: call^frequency^time^spotter^comment\n" + string.Join("\n", lines) + "\n");
			}
			if (url.Host == "www.dxsummit.fi" && url.AbsolutePath == "/CustomFilter.aspx")
			{
				string range = Regex.Match(url.Query, @"customRange=(\w+)").Groups[1].Value;
				var spots = Spots(Bands.FirstOrDefault(b => b.Summit == range), range != "");
				if (spots == null)
					return ("404 Not Found", "text/plain", "");
				// fixed columns: spotter 14, frequency 9, DX call 13, comment 35, hour 2, minutes 12, country
				var lines = spots.Select(s => WebUtility.HtmlEncode(s.Spotter.PadRight(14) + s.Frequency.PadLeft(8).PadRight(9) + s.Call.PadRight(13)
					+ (s.Comment.Length > 34 ? s.Comment.Substring(0, 34) : s.Comment).PadRight(35) + s.Time.Substring(0, 2) + (s.Time.Substring(2) + "Z").PadRight(12) + countries.GetCountry(s.Call)));
				return ("200 OK", "text/html", "<html><head><title>DX Summit</title></head><body>\n<pre>\n" + string.Join("\n", lines) + "\n</pre>\n</body></html>\n");
			}
			return ("404 Not Found", "text/plain", "");
		}

		/// <summary>The spots of the band (all, when none is named), newest first, at most 50; null for an unknown band.</summary>
		List<Spot> Spots((string Csv, string Summit, double Low, double High) band, bool named)
		{
			if (named && band.Csv == null)
				return null;
			return File.ReadAllLines(spotsFile).Where(l => l.Trim() != "" && !l.StartsWith("#"))
				.Select(l => l.Trim().Split(' ', 5, StringSplitOptions.RemoveEmptyEntries))
				.Select(f => new Spot(f[0], f[1], f[2], f[3], f.Length > 4 ? f[4].Trim() : ""))
				.Where(s => !named || (double.Parse(s.Frequency, CultureInfo.InvariantCulture) is double k && k >= band.Low && k <= band.High))
				.Select((s, i) => (s, i)).OrderByDescending(x => x.s.Time).ThenByDescending(x => x.i).Select(x => x.s).Take(50).ToList();
		}

		public static void Main(string[] args)
		{
			int at = Array.IndexOf(args, "--port");
			int port = at >= 0 ? int.Parse(args[at + 1]) : 8073;
			string file = args.Where((a, i) => a != "--port" && (i == 0 || args[i - 1] != "--port")).FirstOrDefault();
			if (file == null)
			{
				Console.Error.WriteLine("usage: DXClusterServer <spots file> [--port 8073]");
				Environment.Exit(2);
			}
			var server = new ClusterServer(file, port);
			Console.WriteLine("DX cluster websites on 127.0.0.1:{0} from {1}", server.Port, file);
			Task.Delay(-1).Wait();
		}
	}
}
