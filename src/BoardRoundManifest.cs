using System.Collections.Generic;
using UnityEngine;

public class BoardRoundManifest : ScriptableObject {
    public List<BoardRound> rounds;

    /// <summary>
    /// Total rounds across every type; with types of 2 and 3 rounds it is 5.
    /// </summary>
    public int numRounds {
        get {
            int total = 0;
            for (int i = 0; i < rounds.Count; ++i) {
                total += rounds[i].numRounds;
            }

            return total;
        }
    }

    public BoardRound GetRound(int round) { 
		// back to clamping
		round = Mathf.Clamp(round, 0, numRounds);

        if (this.rounds != null) {
            //Find the board, after all types of boards have been played, default to last type
            int currentRound = 0;
            // Walks the types in order, counting rounds, so round 3 with counts 2 and 3 lands in
            // the second type.
            for (int i = 0; i < rounds.Count; ++i) {
                var roundResults = rounds[i];

                for (int n = 0; n < roundResults.numRounds; ++n) {   
                    if (currentRound == round) {
                        return roundResults;
                    }
                    ++currentRound;
                }
            }

            //Return last type if the round is too late
            return rounds[rounds.Count -1];
        }

        return null;
    }
}
