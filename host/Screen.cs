// The renderer's stand-in for the host's "screen" command: the active objects that show
// something (a label's text, a sprite's name, a button), each by its path.
using System;
using System.Linq;
using UnityEngine;

static class Screen_
{
	public static void Print()
	{
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.parent == null) Print(t, t.name);
	}

	static void Print(Transform t, string path)
	{
		if (!t.gameObject.activeInHierarchy) return;
		string show = string.Empty;
		// GetComponents: a blank placeholder would answer GetComponent by adding one.
		UILabel label = t.GetComponents<UILabel>().FirstOrDefault();
		if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) show += " \"" + label.text.Replace("\n", "\\n").Replace("\r", "") + "\"";
		UISprite sprite = t.GetComponents<UISprite>().FirstOrDefault();
		if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) show += " [" + sprite.spriteName + "]";
		UIButton button = t.GetComponents<UIButton>().FirstOrDefault();
		if (button != null) show += button.isEnabled ? " (button)" : " (button, off)";
		if (show.Length > 0) Console.WriteLine(path + show);
		foreach (Transform child in t) Print(child, path + "/" + child.name);
	}
}
