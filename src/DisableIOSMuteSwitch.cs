/*
 * A component whose Start method is empty, so it does nothing at runtime.
 */
using UnityEngine;

public class DisableIOSMuteSwitch : MonoBehaviour
{
	void Start()
	{
	}
}
