// Stand-in for UnityEngine.GL, Gizmos and GUI: immediate-mode drawing, which does nothing here (no rendering, OnGUI is never called).
namespace UnityEngine
{
	public sealed class GL
	{
		public const int LINES = 1, TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7;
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
		public static bool Button(Rect position, string text) { return false; }
	}
}
