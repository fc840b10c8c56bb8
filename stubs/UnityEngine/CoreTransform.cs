// Stand-in for the Unity engine (UnityEngine): a plain replacement so the game's scripts run here.
// Transform and RectTransform: a hierarchy with real local/world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	/// <summary>Position, rotation and scale of a GameObject, its parent and its children (enumerable).</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Quaternion _localRotation;
		internal Vector3 _localScale;
		bool _hasChanged = true;

		protected internal Transform()
		{
			_localPosition = new Vector3(0f, 0f, 0f);
			_localRotation = Quaternion.identity;
			_localScale = new Vector3(1f, 1f, 1f);
		}

		// ---- hierarchy ----

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				var t = this;
				while ((object)t._parent != null)
					t = t._parent;
				return t;
			}
		}

		public int childCount
		{
			get { return _children.Count; }
		}

		public Transform GetChild(int index)
		{
			return _children[index];
		}

		/// <summary>
		/// Enumerates a copy of the child list taken when the loop starts, so children added,
		/// removed or reordered during the loop are not seen. Unity's enumerator reads the live
		/// child list by index on each step.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _children.ToArray().GetEnumerator();
		}

		/// <summary>A direct child by name; a path "a/b" goes down the levels.</summary>
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				Transform next = null;
				foreach (var child in t._children)
				{
					if (child._gameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if ((object)next == null)
					return null;
				t = next;
			}
			return t;
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, _parent))
				return;
			for (var t = parent; (object)t != null; t = t._parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot set the parent of '" + name + "' to one of its own children.");
					return;
				}
			}
			var go = _gameObject;
			var wasActive = go.activeInHierarchy;
			var wasPrefab = root._gameObject._isPrefab;
			var worldPosition = worldPositionStays ? position : default(Vector3);
			var worldRotation = worldPositionStays ? rotation : default(Quaternion);
			var worldScale = worldPositionStays ? lossyScale : default(Vector3);
			if ((object)_parent != null)
				_parent._children.RemoveAt(Engine.IndexOfRef(_parent._children, this));
			_parent = parent;
			if ((object)parent != null)
				parent._children.Add(this);
			else
				go._isPrefab = wasPrefab;
			if (worldPositionStays)
			{
				if ((object)parent == null)
				{
					_localPosition = worldPosition;
					_localRotation = worldRotation;
					_localScale = worldScale;
				}
				else
				{
					_localRotation = Quaternion.Inverse(parent.rotation) * worldRotation;
					_localPosition = parent.InverseTransformPoint(worldPosition);
					_localScale = Div(worldScale, parent.lossyScale);
				}
			}
			MarkChanged();
			Engine.ActiveChanged(go, wasActive);
		}

		public void DetachChildren()
		{
			foreach (var child in _children.ToArray())
				child.SetParent(null, true);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			if ((object)_parent != null)
				SetSiblingIndex(_parent._children.Count - 1);
		}

		/// <summary>
		/// This is internal here, while Unity's GetSiblingIndex and SetSiblingIndex are public. A
		/// transform with no parent gives 0 here, rather than its place among the scene's root
		/// objects as in Unity.
		/// </summary>
		internal int GetSiblingIndex()
		{
			return (object)_parent == null ? 0 : Engine.IndexOfRef(_parent._children, this);
		}

		/// <summary>
		/// With no parent this does nothing, so SetAsFirstSibling and SetAsLastSibling cannot
		/// reorder root objects here as they can in Unity.
		/// </summary>
		internal void SetSiblingIndex(int index)
		{
			if ((object)_parent == null)
				return;
			var siblings = _parent._children;
			siblings.RemoveAt(Engine.IndexOfRef(siblings, this));
			siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
		}

		public bool hasChanged
		{
			get { return _hasChanged; }
			set { _hasChanged = value; }
		}

		internal void MarkChanged()
		{
			_hasChanged = true;
			foreach (var child in _children)
				child.MarkChanged();
		}

		// ---- local pose ----

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set
			{
				_localPosition = value;
				MarkChanged();
			}
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set
			{
				_localRotation = value;
				MarkChanged();
			}
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set
			{
				_localScale = value;
				MarkChanged();
			}
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		// ---- world pose ----

		public Vector3 position
		{
			get { return (object)_parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { localPosition = (object)_parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get
			{
				var r = _localRotation;
				for (var t = _parent; (object)t != null; t = t._parent)
					r = t._localRotation * r;
				return r;
			}
			set { localRotation = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>World scale, ignoring the skew that rotated, unevenly scaled parents would give.</summary>
		public Vector3 lossyScale
		{
			get
			{
				var s = _localScale;
				for (var t = _parent; (object)t != null; t = t._parent)
					s = Mul(t._localScale, s);
				return s;
			}
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0f, 0f, 1f); }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * new Vector3(1f, 0f, 0f); }
		}

		public Vector3 up
		{
			get { return rotation * new Vector3(0f, 1f, 0f); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var m = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
				return (object)_parent == null ? m : _parent.localToWorldMatrix * m;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		// ---- conversions ----

		public Vector3 TransformPoint(Vector3 position)
		{
			var v = position;
			for (var t = this; (object)t != null; t = t._parent)
				v = t._localPosition + t._localRotation * Mul(t._localScale, v);
			return v;
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			var v = (object)_parent == null ? position : _parent.InverseTransformPoint(position);
			return Div(Quaternion.Inverse(_localRotation) * (v - _localPosition), _localScale);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		public Vector3 TransformVector(Vector3 vector)
		{
			var v = vector;
			for (var t = this; (object)t != null; t = t._parent)
				v = t._localRotation * Mul(t._localScale, v);
			return v;
		}

		// ---- movement ----

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			var turn = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
				localRotation = _localRotation * turn;
			else
				rotation = turn * rotation;
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position, new Vector3(0f, 1f, 0f));
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			LookAt(target.position, worldUp);
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, new Vector3(0f, 1f, 0f));
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var direction = worldPosition - position;
			if (direction.x * direction.x + direction.y * direction.y + direction.z * direction.z < 1e-12f)
				return;
			rotation = Quaternion.LookRotation(direction, worldUp);
		}

		internal static Vector3 Mul(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		internal static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}

	/// <summary>The Transform of a UI object: a rectangle placed against its parent's rectangle.</summary>
	public class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1
		}

		internal Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
		internal Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
		internal Vector2 _pivot = new Vector2(0.5f, 0.5f);
		internal Vector2 _sizeDelta = new Vector2(100f, 100f);

		public RectTransform()
		{
		}

		internal void CopyRectFrom(RectTransform other)
		{
			_anchorMin = other._anchorMin;
			_anchorMax = other._anchorMax;
			_pivot = other._pivot;
			_sizeDelta = other._sizeDelta;
		}

		public Vector2 anchorMin
		{
			get { return _anchorMin; }
			set { _anchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return _anchorMax; }
			set { _anchorMax = value; }
		}

		public Vector2 pivot
		{
			get { return _pivot; }
			set { _pivot = value; }
		}

		public Vector2 sizeDelta
		{
			get { return _sizeDelta; }
			set { _sizeDelta = value; }
		}

		Vector2 ParentSize
		{
			get
			{
				var p = _parent as RectTransform;
				if ((object)p == null)
					return new Vector2(0f, 0f);
				var r = p.rect;
				return new Vector2(r.width, r.height);
			}
		}

		/// <summary>The point of the parent's rectangle (in its local space) that anchoredPosition is measured from.</summary>
		Vector2 AnchorReference
		{
			get
			{
				var p = _parent as RectTransform;
				if ((object)p == null)
					return new Vector2(0f, 0f);
				var r = p.rect;
				var ax = _anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x;
				var ay = _anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y;
				return new Vector2(r.x + r.width * ax, r.y + r.height * ay);
			}
		}

		/// <summary>The pivot's position relative to the anchors.</summary>
		public Vector2 anchoredPosition
		{
			get
			{
				var a = AnchorReference;
				return new Vector2(_localPosition.x - a.x, _localPosition.y - a.y);
			}
			set
			{
				var a = AnchorReference;
				localPosition = new Vector3(a.x + value.x, a.y + value.y, _localPosition.z);
			}
		}

		/// <summary>The rectangle in local space: its size is sizeDelta plus the anchors' share of the parent's size.</summary>
		public Rect rect
		{
			get
			{
				var parentSize = ParentSize;
				var w = _sizeDelta.x + parentSize.x * (_anchorMax.x - _anchorMin.x);
				var h = _sizeDelta.y + parentSize.y * (_anchorMax.y - _anchorMin.y);
				return new Rect(-_pivot.x * w, -_pivot.y * h, w, h);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			var parentSize = ParentSize;
			if (axis == Axis.Horizontal)
				_sizeDelta = new Vector2(size - parentSize.x * (_anchorMax.x - _anchorMin.x), _sizeDelta.y);
			else
				_sizeDelta = new Vector2(_sizeDelta.x, size - parentSize.y * (_anchorMax.y - _anchorMin.y));
		}
	}
}
