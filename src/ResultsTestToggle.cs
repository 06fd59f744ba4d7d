/*
 * Each Toggle call finds the next named results object in list order and calls SetProceed on its
 * ResultsController.
 */
using UnityEngine;

public class ResultsTestToggle : MonoBehaviour
{
	GameObject myObject;
	int counter = 0;
	string[] myStuff = {"Turtle", "Panel_1", "Shell_1", "Shell_2", "Shell_3", "Panel_2", "Award_1", "Award_2", "Award_3", "Award_4", "Award_5", "Panel_3"};

    public void Start(){
		print ("-- THIS SCRIPT IS FOR TESTING ONLY");
	}

	void DoTheProceedThing(){
		myObject = GameObject.Find(myStuff[counter]);
		myObject.GetComponent<ResultsController>().SetProceed ();
	}

	public void Toggle(){
		// There are twelve names, so calls after the twelfth do nothing.
		if (counter < myStuff.Length) {
			DoTheProceedThing();
			counter ++;
		}
	}
}
