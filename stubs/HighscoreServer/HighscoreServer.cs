// Stand-in for the game's score server, on 127.0.0.1: "addscore" checks the request's hash (MD5 of
// name + score + secret key), stores the score on its scoreboard and answers; "display" lists a
// scoreboard. Usage: dotnet run --project stubs/HighscoreServer -- PORT SECRET
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

public class HighscoreServer
{
	readonly HttpListener listener = new HttpListener();
	readonly string secretKey;
	readonly Dictionary<string, List<(string name, int score)>> boards = new Dictionary<string, List<(string, int)>>();

	public HighscoreServer(int port, string secretKey)
	{
		this.secretKey = secretKey;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(Serve);
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8642;
		new HighscoreServer(port, args.Length > 1 ? args[1] : "secret");
		Console.WriteLine("Score server on http://127.0.0.1:" + port + "/ (Ctrl+C stops it)");
		System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
	}

	public void Stop() { listener.Close(); }

	async Task Serve()
	{
		while (listener.IsListening) {
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
			var query = context.Request.QueryString;
			int status = 200;
			string answer;
			lock (boards) {
				string board = query["scoreboard"] ?? string.Empty;
				if (!boards.ContainsKey(board)) boards[board] = new List<(string, int)>();
				if (context.Request.Url.AbsolutePath == "/addscore") {
					string name = query["name"] ?? string.Empty, score = query["score"] ?? string.Empty;
					string hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(name + score + secretKey))).ToLowerInvariant();
					if (hash != query["hash"] || !int.TryParse(score, out int points)) {
						status = 403;
						answer = "Bad hash";
					} else {
						boards[board].Add((name, points));
						answer = "OK";
					}
				} else if (context.Request.Url.AbsolutePath == "/display") {
					answer = board + "\n" + string.Concat(boards[board].OrderByDescending(s => s.score).Select(s => s.name + " " + s.score + "\n"));
				} else {
					status = 404;
					answer = "Not found";
				}
			}
			Console.WriteLine(context.Request.Url.AbsolutePath + " " + status + " " + answer.Split('\n')[0]);
			byte[] body = Encoding.UTF8.GetBytes(answer);
			context.Response.StatusCode = status;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
