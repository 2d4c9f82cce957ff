/*
 * Presents the characters who joined after a quest, one at a time. For each one it shows the
 * portrait and greeting and plays a join voice, then waits for a tap to play the out-animation.
 * OnStart enables tapping. OnFinish moves to the next character, or hides the panel and sets
 * m_bEnd after the last one.
 */
using UnityEngine;
using System.Collections.Generic;
using Master;

public class QuestResultChara : QuestResultBase {
	
	public UITexture m_sCharaSprite;
	public UILabel m_sDetail;
	public UILabel m_sName;
	public UILabel m_sSerif;
	public GameObject m_goNextIcon;
	public GameObject m_goTapIcon;
	public AnimationController m_goAnimation;
	
	private bool m_bTouch = false;

	private List<ResponseGet.GetCharaInfo> m_vChara;
	/// <summary>
	/// Not reset by Init(list), so a second call continues from where the last run stopped.
	/// </summary>
	private int m_iIndex = 0;

	/// <summary>
	/// The join-voice object that is now playing. It is destroyed before the next character so that
	/// voices never overlap.
	/// </summary>
	private GameObject m_voHandle = null;
	
	public void Init(List<ResponseGet.GetCharaInfo> chara)
	{
		m_vChara = chara;
		Init(m_vChara[m_iIndex].cn);
	}

	/// <summary>
	/// Preloads the home icon, battle face icon and cut-in bundles for the character. Their paths
	/// use the cn padded to 4 digits, for example 7 → "0007".
	/// </summary>
	public void DownloadCharaData(int cn)
	{
		AssetBundleManager.Load(GameStateManager.GetHomeCharaIcon(cn));
		AssetBundleManager.Load("chara_face/btl_icon_chara" + cn.ToString("D4"));
		AssetBundleManager.Load("cutin/btl_cutin_chara" + cn.ToString("D4"));
	}
	
	public void Init(int ch)
	{
		if (null != m_voHandle)
		{
			Destroy(m_voHandle);
			m_voHandle = null;
		}

		Master.CharaInfo chara = MasterData.Chara.Find(ch);
		AttachAssetBundleTexture.Set(m_sCharaSprite, "chara_all/all_icon_chara" + ch.ToString("D4"), null);
		m_sName.text = chara.name;
		m_sDetail.text = "「"+ chara.name + "」が\r\n仲間になりました！";
		m_sSerif.text = TextManager.Get(ETextType.greeting, ch);
		m_goAnimation.PlayInAnimation();
		m_voHandle = Sound_Manager.VO.PlayAdvVoice(EVoiceAdvKind.eJOIN, ch);

		DownloadCharaData(ch);
		// Clears the end flag and blocks taps until OnStart enables them again for this character.
		m_bEnd = false;
		m_bTouch = false;
	}

	void OnStart()
	{
		Debug.Log("Start");
		m_goNextIcon.SetActive(true);
		m_goTapIcon.SetActive(true);
		m_bTouch = true;
	}

	void OnFinish()
	{
		Debug.Log("Finish");
		m_goNextIcon.SetActive(false);
		m_goTapIcon.SetActive(false);
		m_iIndex++;
		// After the last character, the panel hides itself and reports the end.
		if (m_iIndex >= m_vChara.Count)
		{
			gameObject.SetActive(false);
			m_bEnd = true;
		}else{
			Init(m_vChara[m_iIndex].cn);
		}

	}

	void Update () {
		if (m_bEnd)
		{
			return;
		}
		// Clearing m_bTouch first means a tap triggers the out-animation only once per character.
		if (m_bTouch && Util.IsTapScreen())
		{
			m_bTouch = false;
			m_goAnimation.PlayOutAnimation();
		}
	}
}
