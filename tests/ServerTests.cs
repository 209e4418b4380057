/*
 * Runs the score scripts against the in-memory server: a class fixture starts it on a free port,
 * routes requests to it and seeds eight players, and each test drives ConnectionScore,
 * ConnectionGetScore or AntiFraud and plays the engine briefly so the reply is handled before
 * asserting. The fixture and its players are shared by every test of the class, so the server
 * keeps players added by earlier tests.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

//---The stand-in server on a free loopback port, reached as the proxy that http_proxy names, with 8 players
public class ServerFixture : IDisposable
{
	/// <summary>
	/// Port 0 picks a free port, and Urls.First() then gives the address actually bound.
	/// </summary>
	private readonly WebApplication server = Server.Start(0);

	public ServerFixture()
	{
		Environment.SetEnvironmentVariable("http_proxy", server.Urls.First());
		ConnectionScore connection = new GameObject("Players").AddComponent<ConnectionScore>();
		// Seeds players p1 to p8 with 1 to 8 points; a fresh Game each time sends no token, so the
		// server makes a new player for every name.
		for (int i = 1; i <= 8; i++)
		{
			DataManager.savedGames = new Game();
			connection.SendScore("p" + i, i);
			// Each reply is handled before the next send, so every player's request completes in
			// turn.
			Engine.Play(0.1f);
		}
	}

	public void Dispose()
	{
		// The variable is cleared before stopping, so later test classes do not route requests to
		// a stopped server.
		Environment.SetEnvironmentVariable("http_proxy", null);
		server.StopAsync().Wait();
	}
}

public class ServerTests : IClassFixture<ServerFixture>
{
	/// <summary>
	/// xUnit builds a new class instance for each test, so every test gets its own ConnectionScore
	/// object.
	/// </summary>
	private readonly ConnectionScore connection = new GameObject("Scores").AddComponent<ConnectionScore>();

	[Fact]
	public void PostbackIsConfirmedAndMarked()
	{
		string log = Scene.Log(() =>
		{
			new GameObject("AntiFraud").AddComponent<AntiFraud>().PostRequestFraud(AntiFraud.ANTIFRAUD_EVENT_2);
			Engine.Play(0.1f);
		});
		// The server records each postback as pixel/idEvent/idapp joined by '/'.
		Assert.Contains("/2/YOUR_APP_ID", Server.postbacks);
		Assert.Contains("Flurry event 2", log);
		Assert.Equal("2", PlayerPrefs.GetString(AntiFraud.ANTIFRAUD_EVENT_2, string.Empty));
	}

	//---The one ManagerButtons in the scene, with 8 rows
	private static ManagerButtons Buttons()
	{
		// An earlier test's object is destroyed first, so only one object carries the name.
		GameObject.Destroy(GameObject.Find("ManagerButtons"));
		GameObject managerButtons = new GameObject("ManagerButtons");
		ManagerButtons buttons = managerButtons.AddComponent<ManagerButtons>();
		buttons.bestScores = Enumerable.Range(0, 8).Select(i => Scene.Child(managerButtons, "Row" + i).AddComponent<UnityEngine.UI.Text>()).ToArray();
		return buttons;
	}

	[Fact]
	public void SentScoreSavesTokenAndPositionAndShowsTheRanking()
	{
		ManagerButtons buttons = Buttons();
		// The score sent is that of the highest level played, here MAX_LVL_2, so Ann appears as
		// "Ann@30", not 20.
		DataManager.savedGames = new Game { NAME = "Ann", MAX_LVL_1 = 20, MAX_LVL_2 = 30 };
		connection.SendData();
		Engine.Play(0.1f);
		Assert.NotEqual(string.Empty, DataManager.savedGames.TOKEN);
		// The server's position is one more than the count of players with more points, which
		// matches Ann's index in the ranking plus one.
		Assert.Equal(ConnectionScore.scores.IndexOf("Ann@30") + 1, DataManager.savedGames.position);
		Assert.Equal(ConnectionScore.scores.Select(row => row.Replace('@', ' ')), buttons.bestScores.Select(row => row.text));
	}

	[Fact]
	public void RankingOfFewerThanEightPlayersIsShown()
	{
		// A second server with no players makes Solo the only row of its ranking.
		WebApplication empty = Server.Start(0);
		string proxy = Environment.GetEnvironmentVariable("http_proxy");
		Environment.SetEnvironmentVariable("http_proxy", empty.Urls.First());
		ManagerButtons buttons = Buttons();
		DataManager.savedGames = new Game { NAME = "Solo", MAX_LVL_1 = 5 };
		connection.SendData();
		Engine.Play(0.1f);
		// The fixture's proxy is restored before asserting, so a failure cannot leave other tests
		// on the stopped server.
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		empty.StopAsync().Wait();
		Assert.Equal("Solo 5", buttons.bestScores[0].text);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	public void ScoreSentIsTheHighestLevels(int level)
	{
		DataManager.savedGames = new Game { NAME = "level" + level, MAX_LVL_1 = 90 };
		if (level >= 2) DataManager.savedGames.MAX_LVL_2 = 80;
		if (level >= 3) DataManager.savedGames.MAX_LVL_3 = 70;
		if (level >= 4) DataManager.savedGames.MAX_LVL_4 = 60;
		connection.SendData();
		Engine.Play(0.1f);
		// Traced for level 3: MAX_LVL_3 is 70, the highest level set, so the row is "level3@70",
		// matching 100 - 10 * 3.
		Assert.Contains("level" + level + "@" + (100 - 10 * level), ConnectionScore.scores);
	}

	[Theory]
	[InlineData("", 5)]
	[InlineData("Bob", 0)]
	public void NothingIsSentWithoutNameOrScore(string name, int score)
	{
		DataManager.savedGames = new Game { NAME = name, MAX_LVL_1 = score };
		connection.SendData();
		Engine.Play(0.1f);
		// With an empty name or a zero score nothing reaches the server, so no token is written
		// back.
		Assert.Equal(string.Empty, DataManager.savedGames.TOKEN);
	}

	[Fact]
	public void RankingIsFetchedOneSecondAfterStart()
	{
		// Both lists are cleared so the rows counted come from this fetch alone.
		ConnectionScore.scores.Clear();
		ConnectionGetScore.scores.Clear();
		bool succeeded = false;
		new GameObject("Ranking").AddComponent<ConnectionGetScore>().OnSucces = () => succeeded = true;
		Engine.Play(0.5f);
		Assert.False(succeeded);
		// The two plays add up to 1.1 s, crossing the one-second wait that 0.5 s did not.
		Engine.Play(0.6f);
		Assert.True(succeeded);
		// The server sends at most eight rows, and the fixture's players alone fill them.
		Assert.Equal(8, ConnectionGetScore.scores.Count);
		Assert.Contains("p8@8", ConnectionGetScore.scores);
	}
}
