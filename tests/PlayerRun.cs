using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Runs the start program as a player would, in its own process (the engine and the game's global systems are
/// static, once a process): the commands go to its standard input, and its output and saved data come back.
/// </summary>
public class PlayerRun
{
	public string DataDir { get; }
	public string Output { get; private set; }

	public PlayerRun(string dataDir = null)
	{
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-player-" + Guid.NewGuid().ToString("N"));
	}

	/// <summary>Starts the player with the arguments (besides --data), feeds the commands, and returns its output.</summary>
	public string Run(string arguments, params string[] commands)
	{
		var info = StartInfo(arguments);
		info.RedirectStandardError = true;
		using (var process = Process.Start(info))
		{
			var error = process.StandardError.ReadToEndAsync();
			var output = process.StandardOutput.ReadToEndAsync();
			foreach (var command in commands)
				process.StandardInput.WriteLine(command);
			process.StandardInput.Close();
			if (!process.WaitForExit(120000))
			{
				process.Kill(true);
				throw new TimeoutException("the player did not end:\n" + output.Result);
			}
			Output = output.Result + error.Result;
			return Output;
		}
	}

	/// <summary>The player on this data folder with the arguments, its standard input and output redirected.</summary>
	public ProcessStartInfo StartInfo(string arguments)
	{
		return new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" --data \"" + DataDir + "\" " + arguments)
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
	}

	string PrefsFile { get { return Path.Combine(DataDir, "PlayerPrefs.txt"); } }

	/// <summary>The value saved under a PlayerPrefs key, read from the stand-in's file ("type key value" lines, escaped).</summary>
	public string Pref(string key)
	{
		if (!File.Exists(PrefsFile)) return null;
		return File.ReadAllLines(PrefsFile).Select(l => l.Split(' ')).Where(p => p.Length == 3 && Uri.UnescapeDataString(p[1]) == key)
			.Select(p => Uri.UnescapeDataString(p[2])).FirstOrDefault();
	}

	/// <summary>Writes a PlayerPrefs value before the player starts, as an earlier play would have saved it.</summary>
	public void SetPref(string key, object value)
	{
		Directory.CreateDirectory(DataDir);
		var lines = File.Exists(PrefsFile) ? File.ReadAllLines(PrefsFile).Where(l => l.Split(' ')[1] != Uri.EscapeDataString(key)).ToList() : new System.Collections.Generic.List<string>();
		lines.Add((value is int ? "i " : "s ") + Uri.EscapeDataString(key) + " " + Uri.EscapeDataString(value.ToString()));
		File.WriteAllLines(PrefsFile, lines);
	}

	/// <summary>The saved progress of a profile slot, or null.</summary>
	public GlobalSession Saved(int slot)
	{
		string text = Pref(slot.ToString());
		return string.IsNullOrEmpty(text) ? null : SessionSerialization.DecodeString(text);
	}

	/// <summary>Saves a profile in a slot and makes it the last chosen one.</summary>
	public void SetSaved(int slot, GlobalSession save)
	{
		SetPref(slot.ToString(), SessionSerialization.EncodeSession(save));
		SetPref("lastPlayer", slot);
	}

	/// <summary>A player whose profile (slot 1, the last chosen) has played each level once.</summary>
	public static PlayerRun WithPlayed(params string[] levels)
	{
		return WithSave(save =>
		{
			foreach (var level in levels)
				save.playCount[save.GetLevelID(level)] = 1;
		});
	}

	/// <summary>A player whose profile (slot 1, the last chosen, "APRIL") is filled in as given.</summary>
	public static PlayerRun WithSave(Action<GlobalSession> fill)
	{
		var run = new PlayerRun();
		var save = new GlobalSession { playerID = 1, playerName = "APRIL" };
		fill(save);
		run.SetSaved(1, save);
		return run;
	}

	/// <summary>A command the player doesn't know prints "unknown command: #": it marks where the output of one step ends.</summary>
	public const string Mark = "#";

	/// <summary>The output cut at each Mark command.</summary>
	public static string[] Steps(string output)
	{
		return output.Split(new[] { "unknown command: " + Mark }, StringSplitOptions.None);
	}

	/// <summary>Asserts that the marks stand in the text, in this order.</summary>
	public static void InOrder(string text, params string[] marks)
	{
		int at = 0;
		foreach (var mark in marks)
		{
			int next = text.IndexOf(mark, at, StringComparison.Ordinal);
			Xunit.Assert.True(next >= 0, "missing, or out of order: " + mark + "\n" + text);
			at = next + mark.Length;
		}
	}
}
