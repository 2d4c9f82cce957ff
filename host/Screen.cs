// The renderer's stand-in for the host's "screen" command: the active objects that show
// something (a label's text, a sprite's name, a button), each by its path. Siblings of one name
// get their index ("Item[1]"), and Find takes the same paths back for "click".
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
		UIButton button = t.GetComponents<UIButton>().FirstOrDefault();
		if (button != null) show += button.isEnabled ? " (button)" : " (button, off)";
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
		return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.gameObject.activeInHierarchy);
	}

	static IEnumerable<Transform> Children(Transform t)
	{
		foreach (Transform child in t) if (child.gameObject.activeInHierarchy) yield return child;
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
