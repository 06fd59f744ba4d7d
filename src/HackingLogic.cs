/*
 * Holds one puzzle: the target symbol sequence, the buttons on offer and the player's position in
 * the sequence. The constructor only logs rounds in the progression that cannot work. GenerateGame
 * fetches a round, rolls it with the shared random source and copies its sequence and options.
 * After that, NextPiece moves through the sequence until the puzzle is solved.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class HackingLogic
{
	private System.Random _random;

	protected BoardRoundManifest _progression;
	protected SShape[]			_shapes;
	protected SColor[]			_colors;


	public HackingLogic(BoardRoundManifest progression, System.Random random = null)
	{
		_random = random != null ? random : new System.Random();
		_progression = progression;

		sequence = new List<Symbol>();


		if (_progression != null)
		{
			for (int i = 0; i < _progression.rounds.Count; ++i)
			{
				BoardRound item = _progression.rounds[i];
				// Problems are only logged here; GenerateGame is where an impossible round is
				// lowered or rejected.
				if ((item.shapes.Count * item.numColors) < item.numOptions)
				{
					Debug.LogError("Impossible scenario with progression: " + _progression.name + " item: " + i);
					Debug.LogError("Number of shapes * number of colors less than the number of desired buttons.");
					Debug.LogError("Actual possibilities: " + (item.shapes.Count * item.numColors));
				}

				if (string.IsNullOrEmpty(item.patterns))
				{
					Debug.LogError("Impossible scenario with progression: " + _progression.name);
					Debug.LogError("No pattern specified for round index: " + i);
				}
			}
		}
	}

	public List<Symbol> sequence { get; private set; }
	/// <summary>
	/// This is null until GenerateGame runs, while sequence starts as an empty list.
	/// </summary>
	public List<Symbol> symbolOptions { get; private set; }
	public int currentIndex { get; private set; }
	public bool solved { get; private set; }

	public int numColors { get; private set; }
	public int numShapes { get; private set; }

	public BoardRound currentRound { get; private set; }

	[Serializable]
	public enum SShape
	{
		Rectangle,
		Triangle,
		Pentagon,
		Circle,
		Star,
		Diamond
	}

	[Serializable]
	public enum SColor
	{
		Blue,
		Red,
		Yellow,
		Orange,
		Green,
		Pink
	}

	[Serializable]
	public struct Symbol
	{
		public SShape shape;
		public SColor color;

		public bool Equals(Symbol b)
		{
			// This is an overload, not an override of Equals(object); two symbols match when both
			// shape and colour match.
			return b.shape.Equals(shape) && b.color.Equals(color);
		}

		public override string ToString()
		{
			return shape.ToString() + " (" + color.ToString() + ")";
		}
	}

	public HackingLogic GenerateGame(int round)
	{
		solved = false;
		currentIndex = 0;

		currentRound = _progression.GetRound(round);

		// Example: 3 shapes and 2 colours allow 6 options, so a round asking for 8 is lowered to
		// 6. With 2 shapes and 2 colours even 6 is too many, and the method throws.
		if (currentRound.numOptions > (currentRound.shapes.Count * currentRound.numColors))
		{
			Debug.LogError("Too many options selected. Trying to throttle down.");
			if (currentRound.numOptions == 8)
			{
				currentRound.numOptions = 6;
			}

			if (currentRound.numOptions > (currentRound.shapes.Count * currentRound.numColors))
			{
				throw new UnityException("Impossible scenario. Trying to stop.");
			}
		}

		currentRound.Generate(_random);

		//now set sequence and symboltable
		sequence = new List<Symbol>(currentRound.sequence);
		symbolOptions = new List<Symbol>(currentRound.symbolOptions);
		numColors = currentRound.numColors;
		numShapes = currentRound.shapes.Count;

		return this;
	}

	public void Reset()
	{
		currentIndex = 0;
	}

	public bool TestSelection(Symbol symbol)
	{
		return sequence[currentIndex].Equals(symbol);
	}

	public void NextPiece()
	{
		if (!solved)
		{
			int next = currentIndex + 1;
			// With a 3-symbol sequence the index goes 0, 1, 2. The next call sets solved and
			// leaves the index at 2, so currentSymbol stays readable after solving.
			if (next >= sequence.Count)
			{
				solved = true;
			}
			else
			{
				currentIndex = next;
			}
		}
	}

	public string OutputTest()
	{
		// Builds a log string with Unity rich-text color tags around each symbol.
		string debugString = string.Format("GameBoard is {0} pieces.\n", symbolOptions.Count);

		debugString += "\tSequence: ";
		for (int i = 0; i < sequence.Count; ++i)
		{
			debugString += string.Format("<color=yellow>{0}</color> -> ", sequence[i].ToString());
		}

		debugString += "\n\tOptions: ";
		for (int o = 0; o < symbolOptions.Count; ++o)
		{
			debugString += string.Format("<color=white>{0}</color> -> ", symbolOptions[o].ToString());
		}

		return debugString;
	}

	public Symbol currentSymbol
	{
		get
		{
			return sequence[currentIndex];
		}
	}
}
