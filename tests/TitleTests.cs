using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerRun;

/// <summary>
/// The title screen's jobs from the start of the player (or started at the title): play (through the transition and
/// LoadingScene), quit, the buttons' labels, the parents and privacy menus, the promo; the legal pages scene; and UIThrob's
/// cancel.
/// </summary>
public class TitleTests
{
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
	public void StartedAtTheTitleItsButtonsAreLabelledMenusOpenPauseTheLinesAndEscapeClosesThem()
	{
		var steps = Steps(new PlayerRun().Run("--scene TitleScene", "wait 0.5", "click Canvas/ParentsButton", "wait 3", "look", Mark,
			"key Escape", "look", "wait 0.2", Mark, "click Canvas/PrivacyButton", "look", Mark, "key Escape", "look"));
		Assert.DoesNotContain("[exception]", string.Join("", steps));
		// The labels come from StreamingAssets/localization.txt, through each button's LocalizeText.
		PlayerRun.InOrder(steps[0], "PlayButton", "Text text=\"Play\"", "ParentsButton", "Text text=\"Parents\"",
			"PrivacyButton", "Text text=\"Privacy\"", "MoreGamesButton", "Text text=\"More Games\"");
		Assert.Contains("ParentsMenu", steps[0]);
		Assert.DoesNotContain("TitleScreen_14", steps[0]);
		Assert.DoesNotContain("ParentsMenu", steps[1]);
		Assert.Contains("TitleScreen_14", steps[1]);
		Assert.Contains("PrivacyMenu", steps[2]);
		Assert.DoesNotContain("PrivacyMenu", steps[3]);
		Assert.DoesNotContain("[dialog]", string.Join("", steps));
	}

	[Fact]
	public void PromoNeedsTheNetworkAndDisablesTheMenuButtonsUntilEscapeAfterWhichAMenuClosesByItsButton()
	{
		Assert.Contains("[dialog] No Network Connection", new PlayerRun().Run("", "wait 0.5", "click Canvas/MoreGamesButton"));

		var steps = Steps(new PlayerRun().Run("--network", "wait 0.5", "click Canvas/MoreGamesButton", "look", Mark, "key Escape", "look", Mark,
			"click Canvas/PrivacyButton", "key Escape", "answer no", "click Canvas/PrivacyMenu/Menu/CloseButton", "look",
			"click Canvas/PlayButton", "wait 7"));
		Assert.Contains("[ad] billboard more_nick_click", steps[0]);
		Assert.Contains("ParentsButton [button disabled]", steps[0]);
		Assert.Contains("ParentsButton [button]", steps[1]);
		Assert.DoesNotContain("[dialog]", steps[1]);
		// Once the promo has closed, Escape in a menu asks to quit; the menu's close button hides it and Play works again.
		PlayerRun.InOrder(steps[2], "[dialog] Quit?", "BackgroundMusic", "[scene] LoadingScene", "[scene] ProfileSelectScene");
		Assert.DoesNotContain("PrivacyMenu", steps[2]);
	}

	[Fact]
	public void LegalPagesCopyTheShippedPageOpenItWhenTheRefreshFailsAndTheButtonSwitches()
	{
		var run = new PlayerRun();
		// The sample's button (top left, 10..150 x 10..80 from the top): the first tap closes the page, the next opens the other.
		var steps = Steps(run.Run("--scene LegalPages", "wait 0.5", Mark, "tap 80 718", "tap 80 718", "wait 0.2"));
		// The controller's default (isEULA false) opens the privacy page first.
		string page = Path.Combine(run.DataDir, "pp.htm");
		PlayerRun.InOrder(steps[0], "Error loading URL", "[webview] file://" + page);
		Assert.Contains("placeholder page", File.ReadAllText(page));
		PlayerRun.InOrder(steps[1], "Error loading URL", "[webview] file://" + Path.Combine(run.DataDir, "eula.htm"));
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
