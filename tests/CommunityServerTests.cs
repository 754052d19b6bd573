using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's CommunityServer, through the engine's WWW, against the server stand-in on a free loopback port.
/// </summary>
public class CommunityServerTests : GameTest
{
	readonly CommunityServer server;
	readonly string address;

	public CommunityServerTests()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		CommunityServerStub.Start(port);
		address = "http://127.0.0.1:" + port;
		server = CommunityServer.CommunityServerInstance(address);
	}

	public override void Dispose()
	{
		CommunityServerStub.Stop();
		base.Dispose();
	}

	// steps frames until the server's answer is in
	static void Until(Func<bool> done)
	{
		// At most 500 frames with a 10 ms sleep each, about five seconds of real time, because the
		// answer comes over a real socket and not with the frame count.
		for (int i = 0; i < 500 && !done(); i++)
		{
			EngineHost.Step();
			Thread.Sleep(10);
		}
		Assert.True(done(), "no answer from the server");
	}

	// starts a call and steps frames until its callback has fired
	static T Call<T>(Action<Action<T>> start)
	{
		T result = default;
		bool done = false;
		// The callback stores its argument and sets the flag that Until polls, so the returned
		// value is the one the server call delivered.
		start(r => { result = r; done = true; });
		Until(() => done);
		return result;
	}

	AccountResult Account(string name) => Call<AccountResult>(f => server.CreateAccount(f.Invoke, name, "pass", name + "@mail.example"));

	int Post(string token, string name, byte[] data) =>
		Call<int>(f => server.PostLevel(f.Invoke, new byte[] { 137, 80, 78, 71 }, data, name, "about " + name, 5, token));

	string[] List(LevelFilter filter) => Call<string[]>(f => server.GetLevelList(f.Invoke, filter));

	LevelInfo Info(string id) => Call<LevelInfo>(f => server.GetLevelInfo(f.Invoke, id));

	byte[] Data(string id) => Call<byte[]>(f => server.GetLevelData(f.Invoke, id));

	float Rate(string id, int rating, string token) => Call<float>(f => server.RateLevel(f.Invoke, id, rating, token));

	[Fact]
	public void TestScreenCreatesAnAccountAndPostsTheShippedTestLevel()
	{
		// The screen's own address, pointed at the stand-in as a hosts entry would.
		EngineHost.Hosts["http://community.example:3000"] = address;
		CommunityServerTest screen = new GameObject("Screen").AddComponent<CommunityServerTest>();
		EngineHost.Step();
		EngineHost.ClickGUI(20, 225); // get level data of no level: the shipped test level stays
		Until(() => Field<string>(screen, "message").Contains("Level data: no answer"));
		EngineHost.ClickGUI(62, 63); // the level name field
		EngineHost.TypeText("Cave");
		EngineHost.Step();
		EngineHost.ClickGUI(20, 171); // Create account
		Until(() => Field<string>(screen, "message").Contains("Account Create: status: 201"));
		EngineHost.ClickGUI(20, 261); // post level
		Until(() => Field<string>(screen, "message").Contains("Post status: "));
		Assert.EndsWith("Post status: 201", Field<string>(screen, "message"));
		// Level data was fetched before any level existed, which kept the shipped file, so the
		// level posted as id 1 must hold exactly TestLevel.qbl's bytes.
		Assert.Equal(File.ReadAllBytes("TestLevel.qbl"), Data("1"));
	}

	[Fact]
	public void CreateAccountGivesTokenAndRefusesATakenName()
	{
		AccountResult a = Account("ann");
		Assert.Equal(201, a.status);
		Assert.NotEqual("", a.userID);
		// A finished call leaves no CommunityServerHelper object behind.
		Assert.Empty(GameObject.FindObjectsOfType(typeof(CommunityServerHelper)));
		AccountResult again = Account("ann");
		Assert.Equal(409, again.status);
		Assert.Equal("", again.userID);
	}

	[Fact]
	public void PostedLevelGivesItsDataRatingAndInfo()
	{
		byte[] data = { 0, 62, 255, 251, 7 };
		Assert.Equal(201, Post(Account("ann").userID, "First", data));
		Assert.Equal(data, Data("1"));
		Rate("1", 5, Account("bob").userID);
		// The rating answer is the new average: ratings 5 and 2 give (5 + 2) / 2 = 3.5.
		Assert.Equal(3.5f, Rate("1", 2, Account("cid").userID));
		LevelInfo info = Info("1");
		// downloads is 1 because Data("1") ran once; the ratings of bob and cid do not count as
		// downloads.
		Assert.Equal(("First", "about First", "ann", 5, 1, 3.5f), (info.name, info.description, info.username, info.energy, info.downloads, info.rating));
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, info.thumbnail);
	}

	[Theory]
	[InlineData(LevelFilter.ALL, "1 2 3")]
	[InlineData(LevelFilter.MOST_RECENT, "3 2 1")]
	[InlineData(LevelFilter.MOST_DOWNLOADED, "2 3 1")]
	[InlineData(LevelFilter.BEST_RATED, "3 1 2")]
	public void LevelListFollowsFilter(LevelFilter filter, string ids)
	{
		string token = Account("ann").userID;
		foreach (string name in new[] { "A", "B", "C" }) Post(token, name, new byte[] { 1 });
		// Downloads become 0 for level 1, 2 for level 2 and 1 for level 3. Ratings of 3, 1 and 5
		// then rank the levels 3 1 2 by rating, and the downloads rank them 2 3 1.
		Data("2"); Data("2"); Data("3");
		Rate("1", 3, token); Rate("2", 1, token); Rate("3", 5, token);
		Assert.Equal(ids.Split(' '), List(filter));
	}

	[Fact]
	public void AnErrorOrNoAnswerStillCallsBackWithTheEmptyResult()
	{
		Assert.Null(Data("7"));
		LevelInfo info = Info("7");
		Assert.Equal(("", null), (info.name, info.thumbnail));
		CommunityServerStub.Stop();
		AccountResult a = Account("ann");
		Assert.Equal((-1, ""), (a.status, a.userID));
		Assert.Null(List(LevelFilter.ALL));
		Assert.Empty(GameObject.FindObjectsOfType(typeof(CommunityServerHelper)));
	}

	[Fact]
	public void UnknownTokenIsRefused()
	{
		Post(Account("ann").userID, "First", new byte[] { 1 });
		Assert.Equal(401, Post("not-given-out", "Second", new byte[] { 1 }));
		// A refused rating answers -1. The second post was refused too, so only level 1 is listed.
		Assert.Equal(-1f, Rate("1", 4, "not-given-out"));
		Assert.Equal(new[] { "1" }, List(LevelFilter.ALL));
	}
}
