using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The title screen's jobs from the start of the player: play (through the transition and LoadingScene), quit, the
/// parents and privacy menus, the promo; the legal pages scene; and UIThrob's cancel.
/// </summary>
public class TitleTests
{
	// A command the player doesn't know prints "unknown command: #": it marks where the output of one step ends.
	const string Mark = "#";

	static string[] Steps(string output)
	{
		return output.Split(new[] { "unknown command: " + Mark }, StringSplitOptions.None);
	}

	[Fact]
	public void PlayRunsTheLinesThenLoadsProfileSelectThroughTheLoadingScene()
	{
		var steps = Steps(new PlayerRun().Run("", "wait 12", "click Canvas/PlayButton", "wait 4.3", Mark, "wait 2.5", Mark));
		PlayerRun.InOrder(steps[0], "[scene] TitleScene", "TitleScreen_13", "TitleScreen_14", "TitleScreen_002", "TitleScreen_005",
			"click02", "TitleScreen_006", "[scene] LoadingScene");
		// The bar's last fill takes what is left of the loading scene's 2 s, not 0.5 s.
		Assert.DoesNotContain("[scene] ProfileSelectScene", steps[0]);
		PlayerRun.InOrder(steps[1], "[scene] ProfileSelectScene", "Unpausing.");
		Assert.DoesNotContain("[exception]", steps[0] + steps[1]);
	}

	[Fact]
	public void EscapeAsksToQuitAndOnlyYesEndsThePlayer()
	{
		var steps = Steps(new PlayerRun().Run("", "wait 0.5", "key Escape", "answer no", "wait 1", Mark, "key Escape", "answer yes", "look"));
		Assert.Contains("[dialog] Quit?: Are you sure you want to quit?", steps[0]);
		Assert.DoesNotContain("QUITTING", steps[0]);
		Assert.Contains("TitleScreen_14", steps[0]);
		PlayerRun.InOrder(steps[1], "[dialog] Quit?", "QUITTING APP");
		Assert.DoesNotContain("PlayButton", steps[1]);
	}

	[Fact]
	public void MenusOpenPauseTheLinesAndEscapeClosesThem()
	{
		var steps = Steps(new PlayerRun().Run("", "wait 0.5", "click Canvas/ParentsButton", "wait 3", "look", Mark,
			"key Escape", "look", "wait 0.2", Mark, "click Canvas/PrivacyButton", "look", Mark, "key Escape", "look"));
		Assert.Contains("ParentsMenu", steps[0]);
		Assert.DoesNotContain("TitleScreen_14", steps[0]);
		Assert.DoesNotContain("ParentsMenu", steps[1]);
		Assert.Contains("TitleScreen_14", steps[1]);
		Assert.Contains("PrivacyMenu", steps[2]);
		Assert.DoesNotContain("PrivacyMenu", steps[3]);
		Assert.DoesNotContain("[dialog]", string.Join("", steps));
	}

	[Fact]
	public void PromoNeedsTheNetworkAndDisablesTheMenuButtonsUntilEscape()
	{
		Assert.Contains("[dialog] No Network Connection", new PlayerRun().Run("", "wait 0.5", "click Canvas/MoreGamesButton"));

		var steps = Steps(new PlayerRun().Run("--network", "wait 0.5", "click Canvas/MoreGamesButton", "look", Mark, "key Escape", "look"));
		Assert.Contains("[ad] billboard more_nick_click", steps[0]);
		Assert.Contains("ParentsButton [button disabled]", steps[0]);
		Assert.Contains("ParentsButton [button]", steps[1]);
		Assert.DoesNotContain("[dialog]", steps[1]);
	}

	[Fact]
	public void LegalPagesCopyTheShippedPageOpenItWhenTheRefreshFailsAndTheButtonSwitches()
	{
		var run = new PlayerRun();
		// The sample's button (top left, 10..150 x 10..80 from the top): the first tap closes the page, the next opens the other.
		var steps = Steps(run.Run("--scene LegalPages", "wait 0.5", Mark, "tap 80 718", "tap 80 718", "wait 0.2"));
		string page = Path.Combine(run.DataDir, "eula.htm");
		PlayerRun.InOrder(steps[0], "Error loading URL", "[webview] file://" + page);
		Assert.Contains("placeholder page", File.ReadAllText(page));
		PlayerRun.InOrder(steps[1], "Error loading URL", "[webview] file://" + Path.Combine(run.DataDir, "pp.htm"));
	}

	[Fact]
	public void CancelledThrobSettlesBackToItsStartingScale()
	{
		GameFixture.Start();
		var button = new GameObject("Throbbing", typeof(Image));
		var throb = button.AddComponent<UIThrob>();
		Engine.Frame(1f / 60f);
		throb.Play();
		Engine.Run(0.5f);
		Assert.NotEqual(1f, button.transform.localScale.x, 2);
		throb.Cancel();
		Engine.Run(0.6f);
		Assert.Equal(1f, button.transform.localScale.x, 3);
		UnityEngine.Object.Destroy(button);
		Engine.Frame(1f / 60f);
	}
}
