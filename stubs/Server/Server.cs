//---Stand-in for the scripts' server, apps.adservice.example: ranking (sdk/game.php) and anti-fraud
//---postback (sdk/postback.php), kept in memory; each started server has its own players. Reached as an HTTP proxy on 127.0.0.1; anything else is not found.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class Server
{
	private class Player { public string name; public int points; }

	public static readonly List<string> postbacks = new List<string>();

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? int.Parse(args[0]) : 8080).WaitForShutdown();
	}

	//---Port 0 takes a free one: see the returned app's Urls
	public static WebApplication Start(int port)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder();
		builder.Logging.ClearProviders();
		WebApplication app = builder.Build();
		Dictionary<string, Player> players = new Dictionary<string, Player>();
		app.Urls.Add("http://127.0.0.1:" + port);
		app.MapPost("/sdk/game.php", (HttpRequest request) => Game(request.Form, players));
		app.MapPost("/sdk/postback.php", (HttpRequest request) =>
		{
			lock (postbacks)
				postbacks.Add(request.Form["pixel"] + "/" + request.Form["idEvent"] + "/" + request.Form["idapp"]);
			return new Dictionary<string, object> { ["status"] = "ok" };
		});
		app.StartAsync().Wait();
		return app;
	}

	private static Dictionary<string, object> Game(IFormCollection form, Dictionary<string, Player> players)
	{
		lock (players)
		{
			Dictionary<string, object> answer = new Dictionary<string, object> { ["status"] = "ok" };
			if (form["set"] == "1")
			{
				string token = form["token"];
				if (string.IsNullOrEmpty(token) || !players.ContainsKey(token))
					players[token = Guid.NewGuid().ToString("N")] = new Player();
				Player player = players[token];
				player.name = form["name"];
				player.points = Math.Max(player.points, int.Parse(form["tot"]));
				answer["token"] = token;
				answer["pos"] = (players.Values.Count(p => p.points > player.points) + 1).ToString();
			}
			answer["ranking"] = players.Values.OrderByDescending(p => p.points).Take(8)
				.Select(p => new Dictionary<string, object> { ["nombre"] = p.name, ["points"] = p.points }).ToList();
			return answer;
		}
	}
}
