using UnityEngine;

/// <summary>
/// 必殺技の演出 (cut-in): shows the character and its skill name while the battle waits in
/// eSP_ATTACK, then puts the battle back to eMAIN and sends OnResume to what OnStop halted.
/// A special attack within BattleDefine.scChainTime seconds of the last one chains on (up to one
/// step for each rate in BattleDefine.scSpAttackRate); chains of two or more are recorded.
/// </summary>
public class BattleSpAttackDirection : MonoBehaviour
{
	public BattleMain m_battleMain;
	public GameObject m_root;
	public UITexture m_charaTexture;	// キャラ
	public UILabel m_skillName;			// 必殺技名
	public UILabel m_chainNum;			// 連携数
	public Animation m_anim;
	public float m_dispTime = 1.5f;		// 演出時間 (without an animation)

	private bool m_bPlay;
	private float m_time;

	public void StartDirection(BattlePlayer chara)
	{
		if (m_battleMain == null) {
			m_battleMain = FindObjectOfType<BattleMain>();
		}

		// 連携
		if (m_battleMain.SpChainActive) {
			m_battleMain.ChainNum = Mathf.Min(m_battleMain.ChainNum + 1, BattleDefine.scSpAttackRate.Length);
			m_battleMain.m_battleStats.AddChainInfo(m_battleMain.ChainNum);
		} else {
			m_battleMain.ChainNum = 1;
		}
		m_battleMain.SpChainActive = true;
		m_battleMain.ChainTime = BattleDefine.scChainTime;

		if (m_root) {
			m_root.SetActive(true);
		}
		if (m_charaTexture) {
			m_charaTexture.mainTexture = null;
			AttachAssetBundleTexture.Set(m_charaTexture, GameStateManager.GetHomeCharaIcon(chara.GetCharaId()));
		}
		Master.SkillInfo skill = MasterData.Skill.Find(chara.GetCharaId());
		if (m_skillName && skill != null) {
			m_skillName.text = skill.name;
		}
		if (m_chainNum) {
			m_chainNum.gameObject.SetActive(m_battleMain.ChainNum > 1);
			m_chainNum.text = m_battleMain.ChainNum.ToString();
		}
		if (m_anim) {
			m_anim.Play();
		}
		// 必殺技の強さ (1 to 3) の声
		int level = Mathf.Clamp(chara.m_skillLevel, 1, 3);
		Sound_Manager.VO.PlayBattleVoice(EVoiceBattleKind.eSKILL_1 + (level - 1), chara.GetCharaId(), false);

		m_time = 0.0f;
		m_bPlay = true;
	}

	public bool IsPlaying()
	{
		return m_bPlay;
	}

	void Update()
	{
		if (!m_bPlay) {
			return;
		}
		m_time += Time.deltaTime;
		bool animEnd = m_anim ? !m_anim.isPlaying : true;
		if (m_time < m_dispTime && !(m_anim && animEnd)) {
			return;
		}
		m_bPlay = false;
		if (m_root) {
			m_root.SetActive(false);
		}
		if (m_battleMain.m_state == BattleMain.EState.eSP_ATTACK) {
			m_battleMain.SetState(BattleMain.EState.eMAIN);
		}
		m_battleMain.BroadcastMessage("OnResume", SendMessageOptions.DontRequireReceiver);
	}
}
