// Stand-in for the Unity engine (UnityEngine), not Unity itself: the object tree and the UI layout.
// Every object's transform is a RectTransform laid out in its parent's rectangle (the screen at the
// root), pivot in the middle; rotation is left out.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localScale = Vector3.one;
		public virtual Vector3 position { get; set; }

		/// <summary>Keeps the local layout, as worldPositionStays false does: the only way it is called.</summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin = Vector2.zero;
		public Vector2 anchorMax = Vector2.one;
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;

		public Vector2 offsetMin
		{
			get => anchoredPosition - sizeDelta * 0.5f;
			set => Offsets(value, offsetMax);
		}

		public Vector2 offsetMax
		{
			get => anchoredPosition + sizeDelta * 0.5f;
			set => Offsets(offsetMin, value);
		}

		void Offsets(Vector2 min, Vector2 max)
		{
			sizeDelta = max - min;
			anchoredPosition = (min + max) * 0.5f;
		}

		/// <summary>The rectangle's corners in screen pixels.</summary>
		internal void Corners(out Vector2 min, out Vector2 max)
		{
			Vector2 parentMin = Vector2.zero, parentMax = new Vector2(Screen.width, Screen.height);
			(parent as RectTransform)?.Corners(out parentMin, out parentMax);
			Vector2 size = parentMax - parentMin;
			min = parentMin + new Vector2(anchorMin.x * size.x, anchorMin.y * size.y) + offsetMin;
			max = parentMin + new Vector2(anchorMax.x * size.x, anchorMax.y * size.y) + offsetMax;
		}

		public override Vector3 position
		{
			get
			{
				Corners(out Vector2 min, out Vector2 max);
				return (min + max) * 0.5f;
			}
			set => anchoredPosition += (Vector2)(value - position);
		}
	}
}
