/*
 * Runs the ranking window through its client against a ranking server started once on a free
 * loopback port. Each test starts the program on its own data folder, opens the window with a
 * score and, on a first use, a name, then runs frames until its private scene reads WAIT. It then
 * checks the saved data, the texts and the reward window.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The ranking window (as the title opens it) through the real client against the stand-in
/// ranking server, started here on 127.0.0.1.
/// </summary>
public class RankingTests
{
	/// <summary>
	/// Static, so it outlives the per-test instances xUnit makes: only the first constructor starts
	/// the server, and later ones reuse its port.
	/// </summary>
	static int port;

	My.GameData gd;

	public RankingTests()
	{
		Environment.SetEnvironmentVariable("LF2B_CAKE_K", "k1");
		Environment.SetEnvironmentVariable("LF2B_CAKE_F", "f1");
		Environment.SetEnvironmentVariable("LF2B_CAKE_S", "s1");
		if(port == 0)
		{
			// Port 0 lets the system pick a free port; the listener is stopped so
			// RankingServer.start can take that port.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			RankingServer.start(port);
		}
		Environment.SetEnvironmentVariable("LF2B_RANKING_URL", "http://127.0.0.1:" + port + "/");
		gd = Host.start("ranking");
	}

	// Title's "ネットランキング"; a first use enters the name and registers it.
	Home.RankingWindow open(int score, string name)
	{
		gd.sd.rankSendData.op_score = score;
		GameObject pre = new MyWork().loadInstantiateUI("Prefabs/Ranking", GameObject.Find("Canvas").transform);
		Home.RankingWindow rw = pre.GetComponent<Home.RankingWindow>();
		rw.init(0);
		if(name != null)
		{
			runUntil(() => GameObject.Find("InputField_name") != null);
			GameObject.Find("InputField_name").GetComponent<UnityEngine.UI.InputField>().text = name;
			click("Button_ok");
		}
		runUntil(() => typeof(Home.RankingWindow).GetField("scene", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rw).ToString() == "WAIT");
		return rw;
	}
	void runUntil(Func<bool> done)
	{
		// Runs at most 3000 frames with a 1 ms sleep each, giving the server's replies time to
		// arrive; the assert after the loop fails the test if done never turned true.
		for(int i=0;i<3000 && !done();i++)
		{
			Player.frame();
			Thread.Sleep(1);
		}
		Assert.True(done());
	}
	void click(string name)
	{
		GameObject.Find(name).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
	}
	string text(string path)
	{
		return GameObject.Find("Canvas").transform.Find(path).GetComponent<UnityEngine.UI.Text>().text;
	}
	void close()
	{
		while(GameObject.Find("InfoWindow") != null) click("Button_ok");
		click("Button_close");
		runUntil(() => GameObject.Find("Ranking") == null);
	}

	[Fact]
	public void registeredScoreComesBackWithItsRank()
	{
		open(700, "たろう");
		SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[0];
		Assert.Equal("たろう", gd.sd.rankData.userName);
		Assert.Equal(700, rd.score);
		Assert.True(rd.rank > 0);
		Assert.Equal(rd.rank + "位", text("Ranking/Text_rank"));
		Assert.Equal("たろう", text("Ranking/top/top" + rd.rank + "/Text_name"));
		Assert.StartsWith("【順位報酬】", text("InfoWindow/Text"));
		Assert.Single(gd.sd.garage);
		close();
	}

	[Fact]
	public void replyWithWrongCheckIsRefused()
	{
		// Only S differs from the server's, so the reply is refused and rank and score stay 0.
		Environment.SetEnvironmentVariable("LF2B_CAKE_S", "not the server's");
		open(800, "じろう");
		Assert.Equal(0, gd.sd.rankData.rankData[0].rank);
		Assert.Equal(0, gd.sd.rankData.rankData[0].score);
		Assert.Equal("ランキング未参加のため順位報酬を獲得できませんでした！", text("InfoWindow/Text"));
	}

	[Fact]
	public void scoreBelowTheRegisteredOneIsNotSent()
	{
		// A registered 900 above the sent 400 keeps the score from being sent, so rank stays 0 and
		// score stays 900.
		gd.sd.rankData.rankData[0].score = 900;
		gd.sd.rankData.rankData[0].lastScore = 300;
		open(400, "さぶろう");
		Assert.Equal(0, gd.sd.rankData.rankData[0].rank);
		Assert.Equal(900, gd.sd.rankData.rankData[0].score);
	}

	[Fact]
	public void rewardIsGivenOnceADay()
	{
		open(300, "しろう");
		Assert.NotNull(GameObject.Find("InfoWindow"));
		close();
		open(300, null);
		Assert.Null(GameObject.Find("InfoWindow"));
		Assert.Single(gd.sd.garage);
	}
}
