// Stand-in for UnityEngine.Camera: projection between screen, viewport and world from the camera's transform; no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public delegate void CameraCallback(Camera cam);
		/// <summary>Called after a camera renders; nothing renders here, so nothing calls it.</summary>
		public static CameraCallback onPostRender;

		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					if (go == null || !go.activeInHierarchy) continue;
					var cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (var cam in Object.FindObjectsOfType<Camera>())
					if (cam.enabled && cam.gameObject.activeInHierarchy) list.Add(cam);
				return list.ToArray();
			}
		}

		/// <summary>
		/// Always the screen size in this stub; Unity's pixelWidth and pixelHeight follow the
		/// camera's pixel rect, which is the targetTexture's size when one is set.
		/// </summary>
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which renders the camera's view on the spot.
		/// </summary>
		public void Render() { }

		// Half extents of the view at a distance in front of the camera.
		float HalfHeight(float z) { return orthographic ? orthographicSize : (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0) * z; }

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float h = HalfHeight(p.z);
			var local = new Vector3((p.x * 2f - 1f) * h * aspect, (p.y * 2f - 1f) * h, p.z);
			return transform.TransformPoint(local);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var local = transform.InverseTransformPoint(p);
			float h = HalfHeight(local.z);
			if (h == 0f) h = 1e-6f;
			return new Vector3(local.x / (h * aspect) * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

		public Ray ViewportPointToRay(Vector3 p)
		{
			var origin = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			var dir = orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, Vector3.Normalize(dir));
		}

		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
	}
}
