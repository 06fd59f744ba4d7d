// Stand-in for UnityEngine.Transform, RectTransform and RectTransformUtility: the hierarchy and its math.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;

		public Transform parent { get => _parent; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount => _children.Count;
		public Transform GetChild(int index) => _children[index];
		/// <summary>
		/// Enumerates a copy of the child list taken when the loop starts, so every child is still
		/// visited even if children are reparented or removed inside a foreach. Unity's enumerator
		/// reads childCount and GetChild live, so detaching children while looping there skips some
		/// of them.
		/// </summary>
		public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);
		public virtual void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent) return;
			for (var t = p; t != null; t = t._parent) if (t == this) return;
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			var oldScene = Engine.SceneOf(_go);
			_parent?._children.Remove(this);
			_parent = p;
			p?._children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.Reparented(_go, oldScene);
		}
		static float Div(float a, float b) => b == 0f ? 0f : a / b;
		public void DetachChildren() { foreach (var c in _children.ToArray()) c.SetParent(null); }

		public int GetSiblingIndex() => _parent == null ? Engine.RootIndex(this) : _parent._children.IndexOf(this);
		public void SetAsFirstSibling()
		{
			// A root transform keeps its place here. In Unity, SetAsFirstSibling moves a root
			// object to the front of its scene's root list.
			if (_parent == null) return;
			_parent._children.Remove(this);
			_parent._children.Insert(0, this);
		}

		/// <summary>A child by name, or by a path "A/B" below this transform (inactive ones too).</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (var part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (var c in t._children) if (c._go._name == part && !c._destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);

		public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
		public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
		public Vector3 localScale { get => _localScale; set => _localScale = value; }
		public Vector3 localEulerAngles { get => _localRotation.eulerAngles; set => _localRotation = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
			set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
			set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;
		public Matrix4x4 localToWorldMatrix => _parent == null ? Matrix4x4.TRS(_localPosition, _localRotation, _localScale) : _parent.localToWorldMatrix * Matrix4x4.TRS(_localPosition, _localRotation, _localScale);

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = _localRotation * Vector3.Scale(_localScale, p) + _localPosition;
			return _parent == null ? r : _parent.TransformPoint(r);
		}
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(_localRotation) * ((_parent == null ? p : _parent.InverseTransformPoint(p)) - _localPosition);
			return new Vector3(Div(q.x, _localScale.x), Div(q.y, _localScale.y), Div(q.z, _localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Translate(Vector3 translation) => position += TransformDirection(translation);
		public void Translate(Vector3 translation, Transform relativeTo) => position += relativeTo == null ? translation : relativeTo.TransformDirection(translation);
		public void Rotate(Vector3 eulers) => _localRotation = _localRotation * Quaternion.Euler(eulers);
		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
	}

	/// <summary>Layout on the parent's rect: anchors, pivot and sizeDelta as Unity computes them (no layout groups).</summary>
	public sealed class RectTransform : Transform
	{
		Vector2 _anchorMin = new Vector2(0.5f, 0.5f), _anchorMax = new Vector2(0.5f, 0.5f), _pivot = new Vector2(0.5f, 0.5f), _sizeDelta = new Vector2(100f, 100f);

		public Vector2 anchorMin { get => _anchorMin; set { var p = anchoredPosition; _anchorMin = value; anchoredPosition = p; } }
		public Vector2 anchorMax { get => _anchorMax; set { var p = anchoredPosition; _anchorMax = value; anchoredPosition = p; } }
		public Vector2 pivot { get => _pivot; set { var p = anchoredPosition; _pivot = value; anchoredPosition = p; } }
		public Vector2 sizeDelta { get => _sizeDelta; set => _sizeDelta = value; }
		Rect ParentRect => _parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);
		Vector2 AnchorReference
		{
			get
			{
				Rect r = ParentRect;
				return new Vector2(r.x + r.width * Mathf.LerpUnclamped(_anchorMin.x, _anchorMax.x, _pivot.x), r.y + r.height * Mathf.LerpUnclamped(_anchorMin.y, _anchorMax.y, _pivot.y));
			}
		}
		public Vector2 anchoredPosition
		{
			get { Vector2 a = AnchorReference; return new Vector2(_localPosition.x - a.x, _localPosition.y - a.y); }
			set { Vector2 a = AnchorReference; _localPosition = new Vector3(a.x + value.x, a.y + value.y, _localPosition.z); }
		}
		public Vector3 anchoredPosition3D
		{
			get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, _localPosition.z); }
			set { anchoredPosition = value; _localPosition.z = value.z; }
		}
		public Rect rect
		{
			get
			{
				Rect p = ParentRect;
				float w = _sizeDelta.x + p.width * (_anchorMax.x - _anchorMin.x), h = _sizeDelta.y + p.height * (_anchorMax.y - _anchorMin.y);
				return new Rect(-_pivot.x * w, -_pivot.y * h, w, h);
			}
		}
		public Vector2 offsetMin
		{
			get => anchoredPosition - Vector2.Scale(_sizeDelta, _pivot);
			set { Vector2 d = value - offsetMin; _sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - _pivot); }
		}
		public Vector2 offsetMax
		{
			get => anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot);
			set { Vector2 d = value - offsetMax; _sizeDelta += d; anchoredPosition += Vector2.Scale(d, _pivot); }
		}
	}

	/// <summary>Screen/rect conversions; a null camera means a screen-space overlay canvas (world = screen).</summary>
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world = screenPoint;
			if (cam != null)
			{
				var plane = new Plane(rect.rotation * Vector3.back, rect.position);
				var ray = cam.ScreenPointToRay(screenPoint);
				if (!plane.Raycast(ray, out float enter)) { localPoint = Vector2.zero; return false; }
				world = ray.GetPoint(enter);
			}
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}
	}
}
