using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Pausing Level1-1 (the button, Escape), resuming, and quitting through the confirmation, played in the player on a
/// save where Level1-1 was played once (so its first-play tutorial is skipped).
/// </summary>
public class PauseTests
{
	const string Menu = "CanvasOverlay/PauseMenu(Clone)/";

	/// <summary>The level clock (the HUD timer's fill) at each `look`, in order.</summary>
	static float[] Clock(string output)
	{
		return Regex.Matches(output, "Fill fill=([\\d.]+)").Cast<Match>()
			.Select(m => float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
	}

	/// <summary>The output of each `look`: the lines from "GlobalSystems" to the next command's.</summary>
	static string[] Looks(string output)
	{
		return output.Split(new[] { "GlobalSystems\n" }, System.StringSplitOptions.None).Skip(1).ToArray();
	}

	[Fact]
	public void ThePauseButtonStopsTheClockWithTheMenusLinesAndResumeStartsItAfterASecond()
	{
		string output = PlayerRun.WithPlayed("Level1-1").Run("--scene Level1-1", "wait 2", "click CanvasOverlay/btnPause", "wait 0.1", "look",
			"wait 4", "look", "click " + Menu + "MainMenu/Resume", "wait 0.5", "look", "wait 1.5", "look");

		Assert.DoesNotContain("[exception]", output);
		float[] clock = Clock(output);
		Assert.Equal(4, clock.Length);
		Assert.Equal(clock[0], clock[1]);
		// Half a second after resume the menu still shows and the clock still stands; a second after, both go on.
		Assert.Equal(clock[1], clock[2]);
		Assert.Contains("PauseMenu(Clone)", Looks(output)[2]);
		Assert.True(clock[3] > clock[2], output);
		Assert.DoesNotContain("PauseMenu(Clone)", Looks(output)[3]);
		int intro = output.IndexOf("[sound] PauseScreen_001");
		Assert.True(intro > 0 && intro < output.IndexOf("[sound] PauseScreen_005_alt") && intro < output.IndexOf("[sound] PauseScreen_005b"), output);
	}

	[Fact]
	public void QuitAsksNoKeepsTheMenuAndYesLoadsTheMapWithNoSessionSaved()
	{
		var run = PlayerRun.WithPlayed("Level1-1");
		string output = run.Run("--scene Level1-1", "wait 2", "click CanvasOverlay/btnPause", "wait 1",
			"click " + Menu + "MainMenu/Quit", "wait 2", "look", "click " + Menu + "ConfirmMenu/No", "wait 1", "look",
			"click " + Menu + "MainMenu/Quit", "wait 1", "click " + Menu + "ConfirmMenu/Yes", "wait 6");

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("[sound] PauseScreen_009", output);
		string[] looks = Looks(output);
		Assert.Contains("Yes [button]", looks[0]);
		Assert.Contains("Resume [button disabled]", looks[0]);
		Assert.DoesNotContain("ConfirmMenu", looks[1]);
		Assert.Contains("Resume [button]", looks[1]);
		Assert.Contains("[scene] LevelSelectScene", output);
		Assert.Equal(1, run.Saved(1).GetPlayCount("Level1-1"));
	}

	[Fact]
	public void QuitInTheDojoLoadsTheDojoMenuWithNoSessionSaved()
	{
		var run = PlayerRun.WithPlayed();
		string output = run.Run("--scene DojoSelectScene", "wait 3", "click Canvas/SliceAThonButton", "wait 8",
			"click CanvasOverlay/btnPause", "wait 2", "click " + Menu + "MainMenu/Quit", "wait 2", "click " + Menu + "ConfirmMenu/Yes", "wait 8");

		Assert.DoesNotContain("[exception]", output);
		PlayerRun.InOrder(output, "[scene] DojoSliceAThon", "[scene] DojoSelectScene");
		Assert.Equal(0, run.Saved(1).GetPlayCount("DojoSliceAThon"));
	}

	/// <summary>
	/// Escape pauses; pressing the button while paused opens no second menu; Escape on the confirmation goes back to
	/// the main menu only (the main menu, enabled again in that frame, must not take the same key as resume); Escape
	/// there resumes.
	/// </summary>
	[Fact]
	public void EscapePausesBacksOutOfTheConfirmationAndResumes()
	{
		string output = PlayerRun.WithPlayed("Level1-1").Run("--scene Level1-1", "wait 2", "key Escape", "wait 0.5", "click CanvasOverlay/btnPause",
			"wait 0.5", "click " + Menu + "MainMenu/Quit", "wait 1", "key Escape", "wait 2", "look", "key Escape", "wait 2", "look");

		Assert.DoesNotContain("[exception]", output);
		string[] looks = Looks(output);
		Assert.Single(Regex.Matches(looks[0], "PauseMenu\\(Clone\\)"));
		Assert.Contains("Resume [button]", looks[0]);
		Assert.DoesNotContain("ConfirmMenu", looks[0]);
		Assert.DoesNotContain("PauseMenu(Clone)", looks[1]);
		Assert.True(Clock(output)[1] > Clock(output)[0], output);
	}
}
