// Stand-in for NGUI's widgets and what they draw with (UIRect, UIWidget, UIBasicSprite, UISprite,
// UILabel, UITexture, UIAtlas, UISpriteData, UIDrawCall). Nothing is drawn: a widget keeps what is
// set (text, sprite name, colour, alpha, depth, size, fill...) for the scripts and the host's
// `screen` command; a label measures its text to report printedSize and to resize as its overflow
// rule says.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>What can be faded: widgets and panels.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, minWidth); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, minHeight); } }

	/// <summary>Where the pivot sits in the rectangle: (0,0) bottom-left to (1,1) top-right.</summary>
	internal Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	/// <summary>Corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.</summary>
	internal Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}
	internal Vector3[] worldCorners { get { return localCorners.Select(c => transform.TransformPoint(c)).ToArray(); } }

	/// <summary>The panel that holds the widget: the nearest one above it.</summary>
	public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

	/// <summary>The draw call that renders the widget: none, since the stand-in draws nothing.</summary>
	public UIDrawCall drawCall { get { return null; } }

	/// <summary>Shown: enabled, active, not faded out and inside its panel's clip region.</summary>
	public bool isVisible
	{
		get
		{
			if (!isActiveAndEnabled || mColor.a < 0.001f) return false;
			UIPanel p = panel;
			return p == null || p.alpha >= 0.001f && p.IsVisible(this);
		}
	}

	/// <summary>Asks for a redraw; the stand-in draws nothing, so there is nothing to do.</summary>
	public void MarkAsChanged() { }

	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected Flip mFlip = Flip.Nothing;
	[SerializeField] protected float mFillAmount = 1f;
	[SerializeField] protected bool mInvert;

	public Flip flip { get { return mFlip; } set { mFlip = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
	public bool invert { get { return mInvert; } set { mInvert = value; } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = string.Empty;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? string.Empty; } }
	UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	/// <summary>Takes the size of the sprite in its atlas.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp == null || mType == Type.Sliced || mType == Type.Tiled) return;
		width = sp.width;
		height = sp.height;
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	/// <summary>Takes the size of its texture.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture t = mainTexture;
		if (t == null || t.width <= 0 || t.height <= 0) return;
		width = t.width;
		height = t.height;
	}
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = string.Empty;
	[SerializeField] int mFontSize = 16;
	[SerializeField] int mSpacingY;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] Color mEffectColor = Color.black;

	public string text { get { return mText; } set { mText = value ?? string.Empty; Fit(); } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; Fit(); } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

	/// <summary>The size of the printed text: full-width characters are fontSize wide, others half;
	/// lines wrap at the width unless the label resizes freely.</summary>
	public Vector2 printedSize
	{
		get
		{
			var lines = Lines();
			float w = lines.Count == 0 ? 0f : lines.Max(l => LineWidth(l));
			return new Vector2(w, lines.Count * (mFontSize + mSpacingY) - (lines.Count > 0 ? mSpacingY : 0));
		}
	}

	/// <summary>The text without its colour codes ([rrggbb], [-], [b]...), as it is printed.</summary>
	string processedText { get { return Regex.Replace(mText, @"\[(-|[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8}|/?[bius]|/?sub|/?sup|/?url(=[^\]]*)?)\]", ""); } }

	float CharWidth(char c) { return c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F) ? mFontSize * 0.5f : mFontSize; }
	float LineWidth(string l) { return l.Sum(c => CharWidth(c)); }

	List<string> Lines()
	{
		var lines = new List<string>();
		if (mText.Length == 0) return lines;
		bool wrap = mOverflow != Overflow.ResizeFreely;
		foreach (string raw in processedText.Replace("\\n", "\n").Split('\n'))
		{
			string line = string.Empty;
			foreach (char c in raw)
			{
				if (wrap && line.Length > 0 && LineWidth(line) + CharWidth(c) > mWidth) { lines.Add(line); line = string.Empty; }
				line += c;
			}
			lines.Add(line);
		}
		return lines;
	}

	void Fit()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
		Vector2 s = printedSize;
		if (mOverflow == Overflow.ResizeFreely) width = Mathf.CeilToInt(s.x);
		height = Mathf.CeilToInt(s.y);
	}
}

[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
}

/// <summary>A sprite sheet: the sprites' names and sizes. A replacement atlas stands in for this one.</summary>
public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	[SerializeField] UIAtlas mReplacement;

	public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value != this ? value : null; } }
	public Material spriteMaterial
	{
		get { return mReplacement != null ? mReplacement.spriteMaterial : material; }
		set { if (mReplacement != null) mReplacement.spriteMaterial = value; else material = value; }
	}
	public Texture texture { get { Material m = spriteMaterial; return m != null ? m.mainTexture : null; } }
	public List<UISpriteData> spriteList
	{
		get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
		set { if (mReplacement != null) mReplacement.spriteList = value; else mSprites = value; }
	}
	public UISpriteData GetSprite(string name) { return spriteList.FirstOrDefault(s => s.name == name); }
}

/// <summary>A batch of widgets sent to the renderer; the stand-in makes none.</summary>
public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
	public Material dynamicMaterial { get; set; }
	/// <summary>Destroys the draw calls no panel uses: the stand-in keeps none.</summary>
	public static void ReleaseInactive() { }
}
