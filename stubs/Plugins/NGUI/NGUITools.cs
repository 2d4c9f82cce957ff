// Stand-in for NGUI's helpers (NGUITools, NGUIMath): adding children and components, lookups up the
// tree, widget bounds and rectangle constraints.
using System.Linq;
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of the prefab under the parent, at the parent's origin, on its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T c = Own<T>(go);
		return c != null ? c : go.AddComponent<T>();
	}

	/// <summary>The first component of a kind on the object or the nearest parent that has one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T c = Own<T>(t.gameObject);
			if (c != null) return c;
		}
		return null;
	}

	/// <summary>The object's component of a kind if it has one (a blank placeholder does not make one).</summary>
	internal static T Own<T>(GameObject go) where T : Component
	{
		return go.GetComponents<T>().FirstOrDefault();
	}

	/// <summary>Fits the object's box collider to its widgets.</summary>
	public static void UpdateWidgetCollider(GameObject go)
	{
		BoxCollider box = go != null ? Own<BoxCollider>(go) : null;
		if (box == null) return;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
	}
}

public static class NGUIMath
{
	/// <summary>The box around the active widgets at and below content, in relativeTo's space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		Vector3[] corners = content.GetComponentsInChildren<UIWidget>().Where(w => w.enabled)
			.SelectMany(w => w.worldCorners).Select(p => relativeTo.InverseTransformPoint(p)).ToArray();
		if (corners.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		var b = new Bounds(corners[0], Vector3.zero);
		foreach (Vector3 c in corners) b.Encapsulate(c);
		return b;
	}

	/// <summary>The offset that brings a rectangle within an area; a rectangle larger than the area is
	/// moved to cover it instead.</summary>
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		return new Vector2(Constrain(minRect.x, maxRect.x, minArea.x, maxArea.x), Constrain(minRect.y, maxRect.y, minArea.y, maxArea.y));
	}

	static float Constrain(float min, float max, float areaMin, float areaMax)
	{
		bool covers = max - min >= areaMax - areaMin;
		if (covers ? min > areaMin : min < areaMin) return areaMin - min;
		if (covers ? max < areaMax : max > areaMax) return areaMax - max;
		return 0f;
	}
}
