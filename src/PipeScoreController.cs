/*
 * Adds each value sent on the communicator's scored signal to a running total and shows it in the
 * Text component on the same object.
 */
using UnityEngine;
using Bombe;
using UnityEngine.UI;

public class PipeScoreController : Disposer {
	
	int _score = 0;
	
	SceneCommunicator _communicator;
	
	void Start () {
		// Needs the Communicator object created by AdditiveLoadPipes to exist when Start runs.
		_communicator = GameObject.Find("Communicator").GetComponent<SceneCommunicator>();
				
		Connect<int>(_communicator.scored, OnScore);
	}
	void Update () {
	}
	
	void OnScore(int val) {
		_score += val;
		
		gameObject.GetComponent<Text>().text = _score+"";
	}
	
}
