// Stand-in for NGUI's panels and layout (UIPanel, UIScrollView, UIGrid, UITable, UICenterOnChild,
// UIWrapContent, UIDragScrollView). A panel clips to a region that a scroll view moves over its
// content (the panel's object moves and its clip offset moves back, so the region stays put on
// screen); grids and tables place their children in rows and columns; centring moves the scroll
// view so the child nearest the middle sits on it. No dragging: the host has no drags for NGUI.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);	// centre x, y and size
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	/// <summary>The region shown, in the panel's space: the whole screen when it does not clip.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None) return new Vector4(mClipOffset.x, mClipOffset.y, Screen.width, Screen.height);
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}
	public Vector2 GetViewSize() { Vector4 r = finalClipRegion; return new Vector2(r.z, r.w); }

	/// <summary>Rebuilds the draw calls: the stand-in draws nothing.</summary>
	public void Refresh() { }

	public bool IsVisible(UIWidget w)
	{
		if (mClipping == UIDrawCall.Clipping.None || w == null) return true;
		Vector4 r = finalClipRegion;
		Vector3[] c = w.worldCorners.Select(p => transform.InverseTransformPoint(p)).ToArray();
		return c.Max(p => p.x) > r.x - r.z / 2f && c.Min(p => p.x) < r.x + r.z / 2f
			&& c.Max(p => p.y) > r.y - r.w / 2f && c.Min(p => p.y) < r.y + r.w / 2f;
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	/// <summary>How far one step of Scroll moves the content, before scrollWheelFactor.</summary>
	const float ScrollStep = 100f;

	public Movement movement = Movement.Horizontal;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public float scrollWheelFactor = 0.25f;

	public UIPanel panel { get { return NGUITools.Own<UIPanel>(gameObject); } }

	/// <summary>The content's widgets, in the scroll view's space.</summary>
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	Vector2 Axis
	{
		get
		{
			switch (movement)
			{
				case Movement.Horizontal: return new Vector2(1f, 0f);
				case Movement.Vertical: return new Vector2(0f, 1f);
				case Movement.Custom: return customMovement;
				default: return Vector2.one;
			}
		}
	}

	/// <summary>Moves the content by an offset in the parent's space; the clip region stays on screen.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
	}

	/// <summary>Brings the content's start (its left edge, or its top edge when it scrolls vertically)
	/// to the start of the clip region.</summary>
	public void ResetPosition()
	{
		UIPanel p = panel;
		if (p == null || GetComponentsInChildren<UIWidget>().Length == 0) return;
		Bounds b = bounds;
		Vector4 r = p.finalClipRegion;
		Vector2 axis = Axis;
		float dx = axis.x != 0f ? (r.x - r.z / 2f) - b.min.x : 0f;
		float dy = axis.y != 0f ? (r.y + r.w / 2f) - b.max.y : 0f;
		MoveRelative(new Vector3(dx, dy, 0f));
	}

	/// <summary>What the mouse wheel does: moves the content along the scroll direction.</summary>
	public void Scroll(float delta)
	{
		if (!isActiveAndEnabled || scrollWheelFactor == 0f) return;
		Vector2 axis = Axis;
		MoveRelative(new Vector3(axis.x, axis.y, 0f) * (delta * scrollWheelFactor * ScrollStep));
	}

	/// <summary>Brings scroll bars in line with the content: the stand-in has no scroll bars.</summary>
	public void UpdatePosition() { }
}

/// <summary>Marks a widget whose drags move a scroll view; the host makes no drags.</summary>
public class UIDragScrollView : MonoBehaviour { }

/// <summary>What grids and tables share (not an NGUI name): the children in order, active ones only
/// when hideInactive, sorted as the caller set (Custom sorts as None: no caller sets a comparison).</summary>
public abstract class UILayout : MonoBehaviour
{
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Sorting sorting = Sorting.None;
	public bool hideInactive = true;
	public bool repositionNow;

	public List<Transform> GetChildList()
	{
		IEnumerable<Transform> list = transform.Cast<Transform>().Where(t => t && (!hideInactive || t.gameObject.activeSelf));
		switch (sorting)
		{
			case Sorting.Alphabetic: return list.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
			case Sorting.Horizontal: return list.OrderBy(t => t.localPosition.x).ToList();
			case Sorting.Vertical: return list.OrderByDescending(t => t.localPosition.y).ToList();
			default: return list.ToList();
		}
	}

	public void Reposition()
	{
		Place(GetChildList());
		repositionNow = false;
	}
	protected abstract void Place(List<Transform> list);

	protected virtual void Start() { Reposition(); }
	protected virtual void Update() { if (repositionNow) Reposition(); }
}

/// <summary>Cells of one size, filled along the arrangement and wrapped after maxPerLine.</summary>
public class UIGrid : UILayout
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	protected override void Place(List<Transform> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i, across = maxPerLine > 0 ? i / maxPerLine : 0;
			int col = arrangement == Arrangement.Horizontal ? along : across;
			int row = arrangement == Arrangement.Horizontal ? across : along;
			list[i].localPosition = new Vector3(col * cellWidth, -row * cellHeight, list[i].localPosition.z);
		}
	}

	public void AddChild(Transform t)
	{
		if (t == null) return;
		t.parent = transform;
		Reposition();
	}

	/// <summary>Lays the other children out without this one; it stays where it is.</summary>
	public bool RemoveChild(Transform t)
	{
		List<Transform> list = GetChildList();
		if (!list.Remove(t)) return false;
		Place(list);
		return true;
	}
}

/// <summary>Children sized by their widgets, in rows of `columns` (0: one row), each column as wide as
/// its widest child and each row as tall as its tallest.</summary>
public class UITable : UILayout
{
	public enum Direction { Down, Up }

	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;

	protected override void Place(List<Transform> list)
	{
		Bounds[] b = list.Select(t => NGUIMath.CalculateRelativeWidgetBounds(t, t)).ToArray();
		int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
		var colW = new float[cols];
		var rowH = new float[(list.Count + cols - 1) / cols];
		for (int i = 0; i < list.Count; i++)
		{
			colW[i % cols] = Mathf.Max(colW[i % cols], b[i].size.x);
			rowH[i / cols] = Mathf.Max(rowH[i / cols], b[i].size.y);
		}
		float y = 0f;
		for (int row = 0; row < rowH.Length; row++)
		{
			float x = 0f;
			for (int col = 0; col < cols && row * cols + col < list.Count; col++)
			{
				int i = row * cols + col;
				float py = direction == Direction.Down ? -y - padding.y - b[i].max.y : y + padding.y - b[i].min.y;
				list[i].localPosition = new Vector3(x + padding.x - b[i].min.x, py, list[i].localPosition.z);
				x += colW[col] + padding.x * 2f;
			}
			y += rowH[row] + padding.y * 2f;
		}
	}
}

/// <summary>Centres the scroll view above it on the child nearest the middle of its clip region.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void Start() { Recenter(); }

	public void Recenter()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		UIPanel p = sv != null ? sv.panel : null;
		if (p == null) return;
		Vector4 r = p.finalClipRegion;
		Vector3 middle = p.transform.TransformPoint(new Vector3(r.x, r.y, 0f));
		Transform best = transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy)
			.OrderBy(t => (t.position - middle).sqrMagnitude).FirstOrDefault();
		if (best != null) CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		UIPanel p = sv != null ? sv.panel : null;
		if (p == null || target == null) return;
		Vector4 r = p.finalClipRegion;
		Vector3 offset = p.transform.InverseTransformPoint(target.position) - new Vector3(r.x, r.y, 0f);
		if (sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
		if (sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
		offset.z = 0f;
		sv.MoveRelative(-offset);
		mCenteredObject = target.gameObject;
		if (onCenter != null) onCenter(mCenteredObject);
	}
}

/// <summary>A touch on a child of a centred list centres it.</summary>
public class UICenterOnClick : MonoBehaviour
{
	void OnClick()
	{
		UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
		if (center != null && center.enabled) center.CenterOn(transform);
	}
}

/// <summary>An endless list: children sit itemSize apart along the scroll direction and the ones
/// that leave one end of the clip region come back at the other.</summary>
public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	UIScrollView mScroll;
	bool Horizontal { get { return mScroll == null || mScroll.movement == UIScrollView.Movement.Horizontal; } }

	void Start()
	{
		mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
		int i = 0;
		foreach (Transform t in transform)
		{
			t.localPosition = Horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			i++;
		}
	}

	void LateUpdate()
	{
		UIPanel p = mScroll != null ? mScroll.panel : null;
		if (p == null || transform.childCount == 0) return;
		Vector4 r = p.finalClipRegion;
		Vector3 middle = transform.InverseTransformPoint(p.transform.TransformPoint(new Vector3(r.x, r.y, 0f)));
		float extents = itemSize * transform.childCount * 0.5f;
		int axis = Horizontal ? 0 : 1;
		foreach (Transform t in transform)
		{
			Vector3 pos = t.localPosition;
			float d = pos[axis] - middle[axis];
			if (d < -extents) pos[axis] += extents * 2f;
			else if (d > extents) pos[axis] -= extents * 2f;
			else continue;
			t.localPosition = pos;
		}
	}
}
