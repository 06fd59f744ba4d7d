/*
 * Describes one kind of hacking round and builds its symbols. Generate picks one comma-separated
 * pattern from patterns and randomly keeps numColors of the six colors. It then fills
 * symbolOptions with numOptions distinct shape/color symbols and maps each pattern letter to its
 * own option to build sequence. GetAdjustmentTime reads a per-pass time from the comma-separated
 * dojoTimeAdjust.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class BoardRound {
    public List<HackingLogic.SShape> shapes;
    private static HackingLogic.SColor[] _colors;

    public int numRounds = 1;
    public int numColors = 1;
    public int numSpacesToFill = 1;
    public int numOptions = 8;

    public string patterns;

    public string dojoTimeAdjust = string.Empty;

    public BoardRound() {
        shapes = new List<HackingLogic.SShape>();

        shapes.Add(HackingLogic.SShape.Circle);
        shapes.Add(HackingLogic.SShape.Diamond);
        shapes.Add(HackingLogic.SShape.Pentagon);
        shapes.Add(HackingLogic.SShape.Rectangle);
        shapes.Add(HackingLogic.SShape.Star);
        shapes.Add(HackingLogic.SShape.Triangle);
    }

    static BoardRound() {
        _colors = new HackingLogic.SColor[] {
            HackingLogic.SColor.Blue,
            HackingLogic.SColor.Red,
            HackingLogic.SColor.Yellow,
            HackingLogic.SColor.Orange,
            HackingLogic.SColor.Green,
            HackingLogic.SColor.Pink
        };
    }

    public List<HackingLogic.Symbol> sequence { get; protected set; }
    public List<HackingLogic.Symbol> symbolOptions { get; protected set; }

	/// <summary>
	/// Returns the entry at timeThrough, or the last entry once timeThrough is past the list; e.g.
	/// "5, 3" gives 5 for pass 0 and 3 for pass 4. An empty entry at timeThrough falls through to
	/// the last entry. Negative values clamp to 0. float.Parse throws on a non-numeric entry.
	/// </summary>
	public float GetAdjustmentTime(int timeThrough){
		var times = dojoTimeAdjust.Replace(" ", string.Empty).Trim().Split(',');

		for (int i = 0; i < times.Length; ++i){
			if (i == timeThrough || i == times.Length -1){
				if (!string.IsNullOrEmpty(times[i])){
					var time = float.Parse(times[i]);
					return Mathf.Clamp(time, 0f, float.MaxValue);
				}
			}
		}

		return 0f;
	}

    public void Generate(System.Random random = null) { 
        random = random ?? new System.Random();

        sequence       = new List<HackingLogic.Symbol>();
        symbolOptions  = new List<HackingLogic.Symbol>();

        var namesUsed = new Dictionary<char, HackingLogic.Symbol>();

        //Choose a pattern
        var patternOptions = patterns.Replace(" ", string.Empty).Trim().ToUpper().Split(',');
        // Spaces are stripped and letters upper-cased, so "ab, ba" offers the patterns AB and BA.
        var pattern        = patternOptions[random.Next(patternOptions.Length)].ToCharArray();

        //Randomly drop colors until only the allowed number remain
        var available = new List<HackingLogic.SColor>(_colors);
        // Removes random colors until numColors remain; a numColors of six or more keeps every
        // color.
        while (available.Count > numColors) {
            available.RemoveAt(random.Next(available.Count));
        }
   
        //Setup possible options for the round
        while (symbolOptions.Count < numOptions) {
            var newSymbol = new HackingLogic.Symbol();
            newSymbol.shape = shapes[random.Next(shapes.Count)];
            newSymbol.color = available[random.Next(available.Count)];

            // IndexOf uses Symbol's equality, so a repeat draw is retried. numOptions should
            // therefore not exceed the number of distinct shape and color pairs that can be drawn.
            if (symbolOptions.IndexOf(newSymbol) > -1) {
                continue;
            }

            symbolOptions.Add(newSymbol);
        }

        // Each new pattern letter consumes a different option from this copy, so distinct letters
        // always get distinct symbols. A pattern's distinct letters must not outnumber numOptions.
        var remainingOptions = new List<HackingLogic.Symbol>(symbolOptions);

        //Replace with pattern
        for (int i = 0; i < pattern.Length; ++i) {
            var c = pattern[i];

            // Example: pattern ABA takes option X for A and Y for B, yielding the sequence X, Y,
            // X.
            if (!namesUsed.ContainsKey(c)) {
                var index = random.Next(remainingOptions.Count);
                namesUsed.Add(c, remainingOptions[index]);

                sequence.Add(remainingOptions[index]);
                remainingOptions.RemoveAt(index);
            } else {
                sequence.Add(namesUsed[c]);
            }
        }
    }
}
