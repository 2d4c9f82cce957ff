/*
 * Fills and animates the sale confirmation panel. SetParam writes the point, gold and silver
 * amounts and a rarity warning, and Open and Close play the tweens that show or hide it.
 */
using UnityEngine;


public class MaterialSellReady : MonoBehaviour
{
	private const int RARITY_WARNING_LIMIT = 3;
    private const string MESSAGE_FORMAT = "※レア度{0}以上の素材が含まれています";
      

	// UI関係
	public UILabel m_labMessage;
	public UILabel m_getPoint;
    public UILabel m_getGold;
    public UILabel m_getSilver;
    public UIPlayTween m_openTween;
    public UIPlayTween m_closeTween;

	
	/// <summary>
	/// 変更情報を設定して開く
	/// </summary>
	public void SetParam(int maxRarity, int getPoint, int getGold, int getSilver)
	{
		if (maxRarity >= RARITY_WARNING_LIMIT)
		{
			// The message names the threshold of 3, not the actual rarity, so 4 and 5 show the
			// same text.
			m_labMessage.text = string.Format(MESSAGE_FORMAT, RARITY_WARNING_LIMIT);
		}
		else
		{
		    m_labMessage.text = string.Empty;
		}
		
		m_getPoint.text = getPoint.ToString();

        m_getGold.text = getGold.ToString();
        m_getSilver.text = getSilver.ToString();
	}
	
	/// <summary>
	/// 開く
	/// </summary>
	public void Open()
	{
        // Plays every UIPlayTween on the same object as m_openTween, activating each target first
        // so it can animate.
        foreach (var open in m_openTween.GetComponents<UIPlayTween>())
        {
             open.tweenTarget.SetActive(true);
             open.Play(true);
        }
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
        foreach (var close in m_closeTween.GetComponents<UIPlayTween>())
        {
             // Targets are activated even when closing so the closing tween can run on them.
             close.tweenTarget.SetActive(true);
             close.Play(true);
        }
	}
}
