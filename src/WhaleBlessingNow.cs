/*
 * Fills the blessing panel from GameStateManager.Benediction with the master entry's name, its
 * detail, the icon of the first price item and the remaining count, then plays the in animation.
 * Start does this only when the count is positive.
 */
using UnityEngine;
using Master;

public class WhaleBlessingNow : MonoBehaviour
{
	/**
	 * メンバ変数.
	 */
	public UILabel			m_sName;
	public UILabel			m_sDetail;
	public UILabel			m_sRemain;
	public UISprite			m_sPriceIcon;
	public AnimationController	m_sAnim;

	/**
	 * 開始.
	 */
	private void Start()
	{
		BenedictionInfo sButt	= GameStateManager.Benediction;
		if (sButt != null && 0 < sButt.count)
		{
			Init();
		}
	}

	/**
	 * 退場.
	 */
	public void Out()
	{
		// The out animation starts only after the in animation has ended; otherwise the call does
		// nothing.
		if( m_sAnim.IsInAnimationEnd() )
		{
			m_sAnim.PlayOutAnimation();
		}
	}

	/**
	 * 初期設定.
	 */
	public void Init()
	{
		// 初期設定.
		BenedictionInfo		sButt;
		sButt	= GameStateManager.Benediction;
		if ( null == sButt )
		{
			return;
		}

		Master.BenedictionInfo		sInfo	= MasterData.Benediction.Find( sButt.cn );
		PriceInfo		sPriInfo	= MasterData.Price.Find( sInfo.price_cn );
		
		m_sName.text		= sInfo.name;
		m_sDetail.text	= sInfo.detail;
		m_sPriceIcon.spriteName
						= GameStateManager.GetItemIconSpriteName( sPriInfo.item[ 0 ].cn );
		m_sRemain.text = "あと"+sButt.count.ToString()+"回";
		
		m_sAnim.PlayInAnimation();
	}
}
