/*
 * Tests the promo panel end to end against a local promo server started on port 0, so the OS picks
 * a free port. The constructor points the process-wide HttpClient.DefaultProxy at that port, and
 * Dispose puts the saved proxy back and stops the server. Each test boots the game, drives it with
 * Run, then checks the shown title, the GIF files in persistentDataPath, the ClickedApps
 * preference and the log.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using OldMoatGames;
using UnityEngine;
using Xunit;

/// <summary>The game reaches the promo server on a free loopback port through the proxy setting.</summary>
public class PromoTests : PlayTest
{
	readonly TcpListener server = PromoServer.Start(0);
	/// <summary>
	/// Field initializers run before the constructor body, so this captures the proxy before it is
	/// replaced.
	/// </summary>
	readonly IWebProxy proxy = HttpClient.DefaultProxy;
	static readonly string[] Others = { "Stack Up", "Color Run", "Word Drop" };

	/// <summary>
	/// The real port comes from LocalEndpoint, because the server was started with port 0.
	/// </summary>
	public PromoTests() => HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);

	public override void Dispose()
	{
		HttpClient.DefaultProxy = proxy;
		server.Stop();
		base.Dispose();
	}

	/// <summary>The promo title, read while the panel's Item is still hidden.</summary>
	static string Title() => GameObject.Find("PromoPanel").transform.Find("Item").Find("Text_Title").GetComponent<UnityEngine.UI.Text>().text;

	/// <summary>
	/// Each app's GIF is cached under its own numbered file.
	/// </summary>
	static string Gif(int app) => Path.Combine(Application.persistentDataPath, $"lieServicesUnityGIF{app}.gif");

	[Fact]
	public void TheListDropsTheGameAndClickedAppsAndEachGifIsDownloadedOnceToItsOwnFile()
	{
		Boot(0);
		PlayerPrefs.SetString("ClickedApps", "com.example.stackup,com.example.colorrun");
		// A file already present must not be downloaded again, so its contents stay "kept".
		File.WriteAllText(Gif(4), "kept");
		Run("load 1", "wait 1");
		Assert.Equal("Word Drop", Title());
		Assert.Equal("kept", File.ReadAllText(Gif(4)));
		// Apps listed in ClickedApps are skipped, so their GIFs are never fetched.
		Assert.False(File.Exists(Gif(2)) || File.Exists(Gif(3)));

		// Color Run's GIF sits beside Word Drop's on the server.
		ForgetPromoList();
		PlayerPrefs.SetString("ClickedApps", "com.example.stackup,com.example.worddrop");
		Run("load 1", "wait 1");
		Assert.Equal("Color Run", Title());
		Assert.True(File.Exists(Gif(3)));

		Boot(1);
		Run("wait 1");
		Assert.Contains(Title(), Others);
		Assert.True(File.Exists(Gif(2)) || File.Exists(Gif(3)) || File.Exists(Gif(4)));
		// Booting app 1 excludes it from its own promo list, so its GIF never appears.
		Assert.False(File.Exists(Gif(1)));

		// A download that fails is not kept, so the next one tries again.
		server.Stop();
		// Clearing every GIF first means any file left afterwards would have come from the failed
		// download.
		foreach (var gif in Directory.GetFiles(Application.persistentDataPath, "*.gif")) File.Delete(gif);
		Run("load 1", "wait 1");
		Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*.gif"));
	}

	[Fact]
	public void GameOverShowsThePromoPanelAndCloseHidesIt()
	{
		Boot(1);
		// Three taps and a 1.1 second wait reach game over, when the panel shows.
		Run("tap", "tap", "tap", "wait 1.1");
		Assert.Contains(Text("Text_Title"), Others);
		Assert.True(Shown("ADLogo"));
		Assert.True(GameObject.Find("GIF").GetComponent<UnityEngine.UI.RawImage>().enabled);
		Assert.True(GameObject.Find("GIF").GetComponent<AnimatedGifPlayer>().playing);
		Assert.Contains("GameAnalytics design PromoApps:Display:" + Text("Text_Title"), log.ToString());
		Run("click PromoClose DisableADs");
		Assert.False(Shown("Item") || Shown("ADLogo"));
		Assert.False(GameObject.Find("GIF").GetComponent<AnimatedGifPlayer>().playing);
	}

	[Fact]
	public void AClickedAppOpensItsStorePageIsRememberedAndAnotherIsShownUntilAllWereClicked()
	{
		Boot(1);
		Run("tap", "tap", "tap", "wait 1.1");
		for (int click = 1; click <= 3; click++)
		{
			string title = Text("Text_Title");
			Run("click Item GotoApps");
			Assert.Contains("GameAnalytics design PromoApps:Click:" + title, log.ToString());
			Assert.Matches("OpenURL market://details\\?id=com\\.example\\.[a-z]+", log.ToString());
			// After the third click every app has been clicked, so the count and title checks no
			// longer apply.
			if (click == 3) break;
			Assert.Equal(click, PlayerPrefs.GetString("ClickedApps").Split(',').Length);
			Assert.NotEqual(title, Text("Text_Title"));
		}
		// The "none" default proves the key still exists but was reset to empty, so promos start
		// over.
		Assert.Equal("", PlayerPrefs.GetString("ClickedApps", "none"));
		Assert.Contains(Text("Text_Title"), Others);
		Assert.True(GameObject.Find("GIF").GetComponent<AnimatedGifPlayer>().playing);
	}
}
