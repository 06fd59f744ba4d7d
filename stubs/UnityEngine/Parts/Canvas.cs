// Stand-in for UnityEngine.Canvas, CanvasGroup and CanvasRenderer: the values the UI code sets; nothing is drawn.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
	}

	public sealed class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	public sealed class CanvasRenderer : Component
	{
		float _alpha = 1f;
		public float GetAlpha() { return _alpha; }
		public void SetAlpha(float alpha) { _alpha = alpha; }
	}
}
