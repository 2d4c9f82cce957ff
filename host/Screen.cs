// The renderer's stand-in for the host's "screen" command: the active objects that show
// something (a label's text, a sprite's name, a picture's name, a button, where a field object of
// the battle is), each by its path (a part that its out animation took away is off the screen).
// Siblings of one name get their index ("Item[1]"), and Find takes the same paths back for "click".
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Screen_
{
	public static void Print()
	{
		foreach (var root in Named(Roots())) Print(root.Key, root.Value);
	}

	static void Print(Transform t, string path)
	{
		string show = string.Empty;
		// GetComponents: a blank placeholder would answer GetComponent by adding one.
		UILabel label = t.GetComponents<UILabel>().FirstOrDefault();
		if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) show += " \"" + label.text.Replace("\n", "\\n").Replace("\r", "") + "\"";
		UISprite sprite = t.GetComponents<UISprite>().FirstOrDefault();
		if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) show += " [" + sprite.spriteName + "]";
		UITexture texture = t.GetComponents<UITexture>().FirstOrDefault();
		if (texture != null && texture.enabled && texture.mainTexture != null && !string.IsNullOrEmpty(texture.mainTexture.name)) show += " <" + texture.mainTexture.name + ">";
		UIButton button = t.GetComponents<UIButton>().FirstOrDefault();
		if (button != null) show += button.isEnabled ? " (button)" : " (button, off)";
		// A touchable object of the 3D field (no widget) shows where the field's camera puts it.
		Collider body = t.GetComponents<Collider>().FirstOrDefault(c => c.enabled);
		Camera field = body != null && button == null && t.GetComponents<UIWidget>().Length == 0 ? Camera.main : null;
		if (field != null && field.tag == "MainCamera")
		{
			Vector3 at = field.WorldToScreenPoint(body.bounds.center);
			if (at.x >= 0f && at.x <= Screen.width && at.y >= 0f && at.y <= Screen.height) show += string.Format(" (at {0:0} {1:0})", at.x, at.y);
		}
		if (show.Length > 0) Console.WriteLine(path + show);
		foreach (var child in Named(Children(t))) Print(child.Key, path + "/" + child.Value);
	}

	/// <summary>The active object at a path as Print prints it ("A/B[1]/C"), or the first active object of that name.</summary>
	public static GameObject Find(string path)
	{
		IEnumerable<Transform> level = Roots();
		Transform found = null;
		foreach (string segment in path.Trim('/').Split('/'))
		{
			found = Named(level).Where(n => n.Value == segment || n.Key.name == segment).Select(n => n.Key).FirstOrDefault();
			if (found == null) return path.Contains("/") ? null : GameObject.Find(path);
			level = Children(found);
		}
		return found == null ? null : found.gameObject;
	}

	/// <summary>The input at a path as Print prints it: the object's own, or the one whose label it is.</summary>
	public static UIInput Input(string path)
	{
		GameObject go = Find(path);
		if (go == null) return null;
		return go.GetComponents<UIInput>().FirstOrDefault() ?? UnityEngine.Object.FindObjectsOfType<UIInput>().FirstOrDefault(i => i.label != null && i.label.gameObject == go);
	}

	static IEnumerable<Transform> Roots()
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && Shown(t));
	}

	static IEnumerable<Transform> Children(Transform t)
	{
		foreach (Transform child in t) if (Shown(child)) yield return child;
	}

	/// <summary>Active, and not a window or part that its out animation has taken off the screen
	/// or its close has faded out.</summary>
	static bool Shown(Transform t)
	{
		return t.gameObject.activeInHierarchy && !t.GetComponents<AnimationController>().Any(a => a.enabled && a.IsOutAnimationEnd())
			&& !t.GetComponents<UIPanel>().Any(p => p.alpha < 0.001f);
	}

	/// <summary>Each object with its name, and its index among the siblings of the same name where there are several.</summary>
	static IEnumerable<KeyValuePair<Transform, string>> Named(IEnumerable<Transform> siblings)
	{
		List<Transform> list = siblings.ToList();
		foreach (Transform t in list)
		{
			List<Transform> same = list.Where(o => o.name == t.name).ToList();
			yield return new KeyValuePair<Transform, string>(t, same.Count > 1 ? t.name + "[" + same.IndexOf(t) + "]" : t.name);
		}
	}
}
