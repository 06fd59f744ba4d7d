/*
 * Mixes one full player run, which checks the boot output, with in-process tests of SndMan
 * channels, the PauseSystem flag and LocalizationManager. Sounds sets up the engine and a SndMan
 * with a "vo" channel, then adds a blank one-second clip for each id at the given priority.
 * Engine.Run advances time so that clips finish. Tests that change shared static state, such as
 * the pause flag or the available languages, put it back in a finally block.
 */
using System.Collections.Generic;
using LANNEVAN.Localization;
using LANNEVAN.Sound;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The first scene (language, region, locale bundle, TitleScene), then the rules its sounds and texts rest on: a
/// one-voice channel's priorities, game pause, the region's fallback and the localization collection.
/// </summary>
public class SoundTests
{
	[Fact]
	public void BootDetectsTheLanguageLoadsTheLocaleAndOpensTheTitle()
	{
		// With no arguments the player starts from its first scene, so the log shows the whole
		// boot sequence.
		string output = new PlayerRun().Run("", "wait 3");
		Assert.Contains("[scene] Boot", output);
		Assert.Contains("Plugin detected langugage: en", output);
		Assert.Contains("Setting the region prefix to: en", output);
		Assert.Contains("[scene] TitleScene", output);
		// The title's narration comes from the locale bundle.
		Assert.Contains("[sound] TitleScreen_13", output);
		Assert.DoesNotContain("[exception]", output);
	}

	/// <summary>
	/// With no arguments this gives a SndMan with only the "vo" channel, which a test can add its
	/// own channels to.
	/// </summary>
	static SndMan Sounds(params (string id, int priority)[] clips)
	{
		GameFixture.Start();
		var sounds = new GameObject("Sounds").AddComponent<SndMan>();
		sounds.CreateChannel("vo", 1, true, true);
		foreach (var c in clips)
			sounds.AddClip(new AudioClip(c.id, 1), c.id).SetPriority(c.priority);
		return sounds;
	}

	[Fact]
	public void OneVoiceChannelDropsLowerPriorityAndReplacesSameOrHigher()
	{
		var sounds = Sounds(("low", 1), ("high", 5), ("again", 5));
		var started = new List<string>();
		sounds.playbackStarted.Connect(id => started.Add(id));

		// Trace: high (priority 5) plays. Low (priority 1) is then dropped at once, its handle
		// already complete, while high keeps playing. Again (priority 5, the same) then replaces
		// high. So playbackStarted reports only high and again.
		var high = sounds.Play("high");
		var low = sounds.Play("low");
		Assert.True(low.complete._);
		Assert.False(high.complete._);

		var again = sounds.Play("again");
		Assert.True(high.complete._);
		Assert.False(again.complete._);
		Assert.Equal(new[] { "high", "again" }, started);

		// Once the line has played (a blank clip lasts 1 s), the channel is free for the lower one.
		Engine.Run(1.2f);
		Assert.True(again.complete._);
		Assert.False(sounds.Play("low").complete._);
		// The SndMan object is destroyed so that it does not carry over into later engine runs.
		Object.Destroy(sounds.gameObject);
	}

	[Fact]
	public void GamePausePausesLinesExceptThoseThatDontPause()
	{
		var sounds = Sounds();
		sounds.CreateChannel("sfx", 2, false);
		var pause = GlobalSystems.Get<PauseSystem>();
		var line = sounds.AddClip(new AudioClip("line", 1), "line", "sfx").Play();
		// Both clips play on the sfx channel, but only alert is marked to keep playing during a
		// game pause.
		var alert = sounds.AddClip(new AudioClip("alert", 1), "alert", "sfx").Play().DontPauseOnGamePause();
		try
		{
			pause.isPaused._ = true;
			Assert.True(line.paused._);
			Assert.False(alert.paused._);
			// During 1.2 s of pause the one-second alert finishes, while line does not advance.
			Engine.Run(1.2f);
			Assert.False(line.complete._);
			Assert.True(alert.complete._);
		}
		finally
		{
			// The global pause flag is cleared even if an assertion fails, so later tests don't
			// run paused.
			pause.isPaused._ = false;
		}
		Assert.False(line.paused._);
		Engine.Run(1.2f);
		Assert.True(line.complete._);
		Object.Destroy(sounds.gameObject);
	}

	[Fact]
	public void RegionFallsBackFromExactRegionToLanguageToEnglish()
	{
		// Trace of the fallback: if the exact region is available it wins; if not, the language
		// with any region is used, lower-cased; if neither, "en".
		string language = LocalizationTools.language.ToLower(), region = LocalizationTools.regionCode.ToLower();
		try
		{
			LocalizationManager.SetAvailableLanguages(new[] { language + "-ZZ", region });
			Assert.Equal(region, LocalizationManager.GetLocalizationFromAvailable());
			LocalizationManager.SetAvailableLanguages(new[] { "xx-YY", language + "-ZZ" });
			Assert.Equal(language + "-zz", LocalizationManager.GetLocalizationFromAvailable());
			LocalizationManager.SetAvailableLanguages(new[] { "xx-YY" });
			Assert.Equal("en", LocalizationManager.GetLocalizationFromAvailable());
		}
		finally
		{
			// The available languages are reset to "en", the state that other tests expect.
			LocalizationManager.SetAvailableLanguages(new[] { "en" });
		}
	}

	[Fact]
	public void LocalizeTextAndGetStringReadTheCollection()
	{
		GameFixture.Start();
		LocalizationManager.SetAvailableLanguages(new[] { "en" });
		string region = LocalizationManager.regionPrefix;
		var collection = ScriptableObject.CreateInstance<LocalizationCollection>();
		collection.AddLocalization(new LocalizationFormat(region, "PlayButton", "Play"));
		// The "xx" entry shows that GetString picks the current region's text rather than
		// whichever entry exists; an unknown id gives an empty string.
		collection.AddLocalization(new LocalizationFormat("xx", "PlayButton", "Jouer"));
		Engine.RegisterResource("localization", collection);

		Assert.Equal("Play", LocalizationManager.GetString("PlayButton"));
		Assert.Equal("", LocalizationManager.GetString("Missing"));

		var label = new GameObject("Label");
		// The object is kept inactive while its components are added, so LocalizeText's start-up
		// runs only on activation, after id is set.
		label.SetActive(false);
		label.AddComponent<Text>();
		label.AddComponent<LocalizeText>().id = "PlayButton";
		label.SetActive(true);
		Assert.Equal("Play", label.GetComponent<Text>().text);
		Object.Destroy(label);
	}
}
