/*
 * Drives the profile select screen through separate player processes, seeding saved profiles into
 * slots beforehand where a test needs them, then checks the printed output, the decoded slot saves
 * and the lastPlayer pref. Each test gets its own data folder. A second Run on the same PlayerRun
 * reuses that folder, so what the first run saved is what the reloaded scene shows. Commands are
 * clicks on object paths, typed text and keys, fed in the order given.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Profile select, through the player: create a profile by name, cancel the name entry, pick and play, delete with
/// confirmation, and back to the title.
/// </summary>
public class ProfileSelectTests
{
	/// <summary>
	/// Slot is a path prefix that takes the slot number appended; for example, Slot + "1" clicks
	/// ".../NameScreen/Name1".
	/// </summary>
	const string Scene = "--scene ProfileSelectScene";
	const string Slot = "click ProfileSelectScreen/NameScreen/Name";
	const string Submit = "click ProfileSelectScreen/NameInput/InputField/SubmitButton";

	/// <summary>
	/// For slot 2 this gives ".../Name2/Button/HighlightedBg/DeleteBtn", the delete button inside
	/// that slot's highlighted entry.
	/// </summary>
	static string DeleteButton(int slot) { return Slot + slot + "/Button/HighlightedBg/DeleteBtn"; }

	/// <summary>
	/// The index in names is the slot, and a null leaves that slot unsaved: Seeded("LEO", null,
	/// "RAY") fills slots 0 and 2 only. SetSaved also writes lastPlayer on each call, so the
	/// highest named slot ends up as the last one chosen.
	/// </summary>
	static PlayerRun Seeded(params string[] names)
	{
		var run = new PlayerRun();
		for (int slot = 0; slot < names.Length; slot++)
			if (names[slot] != null)
				run.SetSaved(slot, new GlobalSession { playerName = names[slot] });
		return run;
	}

	[Fact]
	public void TypedNamesAreKeptUpperCasedLettersOnlyAndComeBackWithTheLastChosenSlot()
	{
		var run = new PlayerRun();
		// Slot 1 first gets an empty Submit and an empty Return, then "mi2ke". Slot 3 gets
		// "anna-belle9x": dropping the digits and dash and upper-casing leaves ANNABELLEX, and the
		// saved ANNABELL shows the name stops at eight letters.
		string output = run.Run(Scene, "wait 0.5", Slot + "1", Submit, "key Return", "click ProfileSelectScreen/NameInput/InputField",
			"type mi2ke", Submit, "wait 0.5", Slot + "3", "type anna-belle9x", "key Return", "wait 0.5");

		Assert.DoesNotContain("[exception]", output);
		// The empty name was refused twice (disabled Done, then Return): only the two names were saved.
		Assert.Equal(2, Regex.Matches(output, "Saved serialized info").Count);
		Assert.Equal("MIKE", run.Saved(1).playerName);
		Assert.Equal("ANNABELL", run.Saved(3).playerName);

		// The second run starts on the same data folder, so both names must come back from disk,
		// with slot 3 as the last one chosen.
		string again = run.Run(Scene, "wait 0.5", "look");
		Assert.Contains("Text text=\"MIKE\"", again);
		Assert.Contains("Text text=\"ANNABELL\"", again);
		Assert.Equal("3", run.Pref("lastPlayer"));
	}

	[Fact]
	public void EscapeBackAndBackgroundCancelTheNameEntryWithoutSaving()
	{
		var run = new PlayerRun();
		// Slot 0 is opened three times, and each time the entry is left a different way: Escape,
		// the input's back button, then a tap on its background.
		string output = run.Run(Scene, "wait 0.5", Slot + "0", "type zed", "key Escape", "look",
			Slot + "0", "click ProfileSelectScreen/NameInput/BackButton", "look",
			Slot + "0", "click ProfileSelectScreen/NameInput/Background", "look", "wait 0.5");

		Assert.DoesNotContain("[exception]", output);
		Assert.DoesNotContain("[scene] LoadingScene", output);
		Assert.DoesNotContain("Saved serialized info", output);
		// Each cancel gives the name list back: the screen's back button works again and Play stays off.
		Assert.Equal(3, Regex.Matches(output, "\n  BackButton \\[button\\]").Count);
		Assert.Equal(3, Regex.Matches(output, "PlayButton \\[button disabled\\]").Count);
		Assert.Null(run.Saved(0));
	}

	[Fact]
	public void PickingANamedSlotEnablesPlayWhichLoadsModeSelect()
	{
		var run = Seeded("LEO", null, "RAY");
		string output = run.Run(Scene, "wait 0.5", "look", Slot + "0", "look", "click ProfileSelectScreen/PlayButton", "wait 8");

		// Splitting the output at the selection shows Play disabled before the slot is picked and
		// enabled after it. The check picked > 0 also fails when the line is missing.
		int picked = output.IndexOf("Selecting button: Name0");
		Assert.True(picked > 0);
		Assert.Contains("PlayButton [button disabled]", output.Substring(0, picked));
		Assert.Contains("PlayButton [button]", output.Substring(picked));
		Assert.Contains("[scene] ModeSelectScene", output);
		Assert.Equal("0", run.Pref("lastPlayer"));
	}

	[Fact]
	public void DeleteAsksWithTheNameAndOnlyYesRemovesTheProfile()
	{
		var run = Seeded("LEO", null, "RAY");
		// The delete menu is opened three times on slot 2. No and Escape each back out, which
		// gives the two "Don't delete" matches, and only the third, Yes, removes the save.
		string output = run.Run(Scene, "wait 0.5", Slot + "2", "wait 0.5", DeleteButton(2), "look", "click ProfileSelectScreen/DeleteMenu/No",
			"wait 0.5", DeleteButton(2), "key Escape", "wait 0.5", DeleteButton(2), "click ProfileSelectScreen/DeleteMenu/Yes", "wait 0.5");

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("PlayerName text=\"RAY\"", output);
		Assert.Equal(2, Regex.Matches(output, "Don't delete").Count);
		Assert.Null(run.Saved(2));
		Assert.Equal("LEO", run.Saved(0).playerName);

		string again = run.Run(Scene, "wait 0.5", "look");
		Assert.DoesNotContain("RAY", again);
		Assert.Contains("Text text=\"LEO\"", again);
	}

	[Fact]
	public void BackWithNoPanelOpenGoesToTheTitle()
	{
		// No seeded profile is needed, because with no panel open the back button leaves the scene
		// directly.
		string output = new PlayerRun().Run(Scene, "wait 0.5", "click ProfileSelectScreen/BackButton", "wait 8");

		Assert.Contains("[scene] TitleScene", output);
	}
}
