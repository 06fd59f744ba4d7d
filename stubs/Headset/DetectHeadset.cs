// Stands in for the headset detection plug-in: no headset is ever plugged in.
public static class DetectHeadset
{
	public static bool Detect() { return false; }
}
