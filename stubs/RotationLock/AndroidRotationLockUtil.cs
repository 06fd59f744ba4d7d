// Stands in for the Android rotation lock plug-in: the device always allows auto-rotation.
public static class AndroidRotationLockUtil
{
	public static bool AllowAutorotation() { return true; }
}
