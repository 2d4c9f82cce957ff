/*
 * One reel cell of the battle slot. SetInfo gives it a character's face icon and background
 * colour, or a fallback icon and gray when no character is given, and stores the index that
 * BattleSlotManager compares across reels.
 */
using UnityEngine;


public class BattleSlotItem : MonoBehaviour 
{
	public UITexture	m_icon;			//アイコン
	public UISprite		m_bg;			//背景

	private BattlePlayer m_chara;		//キャラ情報
	private int m_charaNo;				//キャラインデックス

	private static readonly Color[] scBgColor =
		new Color[]{
			new Color(0xff / 255.0f, 0x5e / 255.0f, 0x5e / 255.0f),
			new Color(0x60 / 255.0f, 0xd7 / 255.0f, 0xf6 / 255.0f),
			new Color(0xf4 / 255.0f, 0xef / 255.0f, 0x17 / 255.0f),
			new Color(0xd4 / 255.0f, 0x7a / 255.0f, 0xfb / 255.0f),
	};

	/// <summary>
	/// These ids are negative so they never equal a character index; the manager only counts
	/// matches of 0 or more.
	/// </summary>
	public static readonly int scMissId = -1;
	public static readonly int scGolgId = -2;

	// Use this for initialization
	public void	SetInfo(BattlePlayer chara, int charaNo)
	{
		m_bg = gameObject.GetComponent<UISprite>();

		if(chara)
		{
			// アイコンセット
			string path = "chara_face/btl_icon_chara" + chara.m_param.m_charaId.ToString("D4");
			AttachAssetBundleTexture.Set(m_icon, path);

			// 他情報
			m_chara = chara;
			m_charaNo = charaNo;
			// charaNo indexes the colour table, so it must be 0 to 3.
			m_bg.color = scBgColor[charaNo];
		}
		else
		{
			// 失敗アイコン情報セット
			m_icon.mainTexture = Resources.Load("Battle/btl_icon_chara_enemy") as Texture;
			// m_chara is not cleared here, so GetCharaInfo returns whatever character was set
			// before.
			m_charaNo = scMissId;
			m_bg.color = new Color(0.5f, 0.5f, 0.5f);
		}

	}

	public BattlePlayer GetCharaInfo()
	{
		return m_chara;
	}

	public int GetCharaNo()
	{
		return m_charaNo;
	}
}
