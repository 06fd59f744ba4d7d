/*
 * Filters typed characters for the InputField on the same object: only Unicode letters pass,
 * upper-cased, and anything else is returned as '\0', which InputField drops. For example 'a'
 * becomes 'A' and '3' is rejected.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class ProfileInputLimeter : MonoBehaviour {

	protected UnityEngine.UI.InputField _inputField;

	void Start ()
	{
		_inputField = GetComponent<UnityEngine.UI.InputField>();
		_inputField.onValidateInput += delegate(string input, int charIndex, char addedChar) { return ValidateKeyboardInput(addedChar); };
		_inputField.shouldHideMobileInput = true;
	}

	char ValidateKeyboardInput(char charToValidate)
	{
		if (!Regex.IsMatch(charToValidate.ToString(), @"\p{L}"))
		{
			charToValidate = '\0';
		}
		else
		{
			charToValidate = charToValidate.ToString().ToUpper().ToCharArray()[0];
		}
		
		return charToValidate;
	}
}
