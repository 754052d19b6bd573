// Stands in for the community level server that the game's CommunityServer (src/CommunityServer.cs) calls:
// accounts, level lists, level info, level data, rating and posting, as JSON over HTTP on 127.0.0.1.
// Data is kept in memory for the run. Statuses: 201 created, 400 field missing, 401 unknown token, 409 name taken.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class CommunityServerStub
{
	class Level
	{
		public int Id, Energy, Downloads;
		public string Name, Description, User, Thumbnail, Data;
		public Dictionary<string, int> Ratings = new Dictionary<string, int>();
		public double Rating => Ratings.Count == 0 ? 0 : Ratings.Values.Average();
	}

	static HttpListener listener;
	static JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static Dictionary<string, string> users = new Dictionary<string, string>();   // name -> token
	static Dictionary<string, string> tokens = new Dictionary<string, string>();  // token -> name
	static List<Level> levels = new List<Level>();

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 3000;
		Start(port);
		Console.WriteLine("Community server stand-in on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Starts listening on 127.0.0.1:port with empty data.</summary>
	public static void Start(int port)
	{
		users.Clear(); tokens.Clear(); levels.Clear();
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start(listener);
	}

	public static void Stop()
	{
		listener.Close();
	}

	static void Serve(object l)
	{
		var lis = (HttpListener)l;
		while (true)
		{
			HttpListenerContext c;
			try { c = lis.GetContext(); } catch (Exception) { return; }
			var req = c.Request;
			var form = HttpUtility.ParseQueryString(req.HttpMethod == "POST" ? new StreamReader(req.InputStream).ReadToEnd() : "");
			object answer = Handle(req.HttpMethod, req.Url.AbsolutePath.Trim('/').Split('/'), form);
			byte[] body = Encoding.UTF8.GetBytes(answer == null ? "null" : JsonSerializer.Serialize(answer, json));
			c.Response.StatusCode = answer == null ? 404 : 200;
			c.Response.ContentType = "application/json";
			c.Response.OutputStream.Write(body, 0, body.Length);
			c.Response.Close();
		}
	}

	// the answer to send as JSON, null for an unknown route or level
	static object Handle(string method, string[] p, System.Collections.Specialized.NameValueCollection form)
	{
		string token = form["token"];
		if (method == "POST" && p.Length == 1 && p[0] == "users")
		{
			string name = form["username"];
			if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(form["password"])) return new { status = 400, token = "" };
			if (users.ContainsKey(name)) return new { status = 409, token = "" };
			string t = Guid.NewGuid().ToString("N");
			users[name] = t;
			tokens[t] = name;
			return new { status = 201, token = t };
		}
		if (method == "GET" && p.Length == 1 && p[0] == "levels.json") return Ids(levels);
		if (p[0] != "levels") return null;
		if (method == "POST" && p.Length == 1)
		{
			if (token == null || !tokens.ContainsKey(token)) return 401;
			int energy;
			if (string.IsNullOrEmpty(form["level[name]"]) || string.IsNullOrEmpty(form["level[data]"]) || !int.TryParse(form["level[energy]"], out energy)) return 400;
			levels.Add(new Level { Id = levels.Count + 1, Name = form["level[name]"], Description = form["level[description]"] ?? "",
				User = tokens[token], Thumbnail = form["level[thumbnail]"] ?? "", Data = form["level[data]"], Energy = energy });
			return 201;
		}
		if (method == "GET" && p.Length == 2 && p[1] == "most_recent.json") return Ids(levels.OrderByDescending(l => l.Id));
		if (method == "GET" && p.Length == 2 && p[1] == "most_downloaded.json") return Ids(levels.OrderByDescending(l => l.Downloads));
		if (method == "GET" && p.Length == 2 && p[1] == "best_rated.json") return Ids(levels.OrderByDescending(l => l.Rating));
		int id;
		string idText = p.Length == 2 && p[1].EndsWith(".json") ? p[1][..^5] : p.Length == 3 ? p[1] : "";
		Level level = int.TryParse(idText, out id) ? levels.FirstOrDefault(l => l.Id == id) : null;
		if (level == null) return null;
		if (method == "GET" && p.Length == 2)
			return new { name = level.Name, description = level.Description, username = level.User, thumbnail = level.Thumbnail,
				rating = level.Rating, energy = level.Energy, downloads = level.Downloads };
		if (method == "GET" && p.Length == 3 && p[2] == "data.json")
		{
			level.Downloads++;
			return level.Data;
		}
		if (method == "POST" && p.Length == 3 && p[2] == "rate")
		{
			int rating;
			// -1: refused (unknown token or no rating given)
			if (token == null || !tokens.ContainsKey(token) || !int.TryParse(form["rating"], out rating)) return -1;
			level.Ratings[token] = rating;
			return level.Rating;
		}
		return null;
	}

	static string[] Ids(IEnumerable<Level> list)
	{
		return list.Select(l => l.Id.ToString()).ToArray();
	}
}
