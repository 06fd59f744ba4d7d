using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// LoadingScene (its Preloader loads Preloader.nextLevel behind a filling bar) and the two transition prefabs that
	/// Preloader.Goto and the Preloader instantiate: "TransitionIn" (pauses, plays its state, then loads LoadingScene) and
	/// "TransitionOut" (kept over the next scene, plays its state, then unpauses and goes).
	/// </summary>
	public static class Loading
	{
		public static void Register()
		{
			Engine.RegisterScene("LoadingScene", Build);
			Engine.RegisterResource("TransitionIn", Transition("TransitionIn", true));
			Engine.RegisterResource("TransitionOut", Transition("TransitionOut", false));
		}

		static void Build()
		{
			Player.Build.MainCamera();
			var canvas = Player.Build.Add<Canvas>("Canvas");
			var bar = Player.Build.Object("LoaderBar", canvas.transform);
			var over = Player.Build.Object("LoaderBarOver", bar.transform);
			over.AddComponent<Image>();
			over.transform.position = new Vector3(0, -3, 0);
			var marker = Player.Build.Object("LoadMarker", bar.transform);
			// The marker starts at the bar's left end; the Preloader mirrors it across the bar's centre for the end.
			marker.transform.position = new Vector3(-4, -3, 0);
			var preloader = Player.Build.Add<Preloader>("Preloader");
			preloader.loaderBarOver = over;
			preloader.loadMarker = marker;
		}

		/// <summary>
		/// A transition prefab: PreloadTransitionController and an Animator whose state (named after the prefab) has
		/// SetQuadFillState, and the child "FillImage", a RawImage with its own material (_Cutoff).
		/// </summary>
		static GameObject Transition(string name, bool isTransitionIn)
		{
			var root = Engine.Prefab(name);
			var fill = Player.Build.Add<RawImage>("FillImage", root.transform);
			fill.material = new Material(Shader.Find("QuadFill"));
			var animator = root.AddComponent<Animator>();
			animator.AddBehaviour(name, typeof(SetQuadFillState));
			var controller = root.AddComponent<PreloadTransitionController>();
			controller.animationName = name;
			controller.isTransitionIn = isTransitionIn;
			return root;
		}
	}
}
