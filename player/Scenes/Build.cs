using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// Small helpers the scene builders share: objects by name under a parent, the Main Camera, the levels' CanvasOverlay
	/// and reaction manifests, and the plain UI pieces.
	/// </summary>
	public static class Build
	{
		/// <summary>A new active GameObject under the parent (or at the root), with the components given.</summary>
		public static GameObject Object(string name, Transform parent = null, params Type[] components)
		{
			var go = new GameObject(name, components);
			if (parent != null)
				go.transform.SetParent(parent, false);
			return go;
		}

		/// <summary>A new GameObject holding one component of type T, which is returned.</summary>
		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return Object(name, parent).AddComponent<T>();
		}

		/// <summary>A new GameObject with a RectTransform, at the local position given.</summary>
		public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
		{
			var go = Object(name, parent);
			go.AddComponent<RectTransform>().localPosition = new Vector3(x, y, 0);
			return go;
		}

		/// <summary>The levels' "CanvasOverlay" (1024 by 768) holding "btnPause", its PauseButtonController's button.</summary>
		public static GameObject CanvasOverlay()
		{
			var canvas = Object("CanvasOverlay", null, typeof(RectTransform), typeof(Canvas));
			canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1024, 768);
			Button("btnPause", canvas.transform).gameObject.AddComponent<PauseButtonController>();
			return canvas;
		}

		/// <summary>The Main Camera: tagged MainCamera, orthographic, 10 units high, looking down +z from z = -10.</summary>
		public static Camera MainCamera()
		{
			var camera = Add<Camera>("Main Camera");
			camera.gameObject.tag = "MainCamera";
			camera.orthographic = true;
			camera.orthographicSize = 5;
			camera.transform.position = new Vector3(0, 0, -10);
			return camera;
		}

		/// <summary>A ScoreUI's reaction manifest: the portrait's turtle and its reactions to the level's lines.</summary>
		public static TurtleReactionManifest Reactions(CameoTurtle portraitTurtle, params TurtleReactionData[] reactions)
		{
			var manifest = ScriptableObject.CreateInstance<TurtleReactionManifest>();
			manifest.portraitTurtle = portraitTurtle;
			manifest.reactions = new List<TurtleReactionData>(reactions);
			return manifest;
		}

		/// <summary>A button with an Image, and a Text child named "Text" when a label is given.</summary>
		public static Button Button(string name, Transform parent, string label = null)
		{
			var go = Object(name, parent);
			go.AddComponent<Image>();
			var button = go.AddComponent<Button>();
			if (label != null)
				Text("Text", go.transform, label);
			return button;
		}

		/// <summary>A UI Text.</summary>
		public static Text Text(string name, Transform parent, string text = "")
		{
			var t = Add<Text>(name, parent);
			t.text = text;
			return t;
		}
	}
}
