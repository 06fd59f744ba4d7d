// Stand-in for UnityEngine.GL, Gizmos and GUI: immediate-mode drawing, which does nothing here (no rendering;
// OnGUI is called each frame after LateUpdate, and a GUI.Button is pressed by a touch going down inside it).
namespace UnityEngine
{
	public sealed class GL
	{
		public const int TRIANGLE_STRIP = 5;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
	}

	public sealed class Gizmos
	{
		public static Color color;
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class GUI
	{
		// GUI rects are measured from the top left of the screen.
		public static bool Button(Rect position, string text) { return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)); }
	}
}
