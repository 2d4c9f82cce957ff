using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// The workshop's execution sequence behind the windows, for enhancement, evolution and the
/// creator: the effect (with the cards or the modifier used), then the resulting card until a
/// tap, and for an enhancement the level gauge and the level-up detail. The end action runs
/// after the whole sequence.
/// </summary>
public class MixBackManager : MonoBehaviour
{
	public EquipMixDir		m_sDirection;			// 実行演出
	public EquipMixCardGet	m_sCardGet;				// 結果のカード
	public EquipMixLevelUp	m_sLevelUp;				// レベルアップの詳細
	public GameObject		m_goTouchScreen;		// 結果のタップ待ち

	private static Texture GetCardTexture( Master.EquipInfo info )
	{
		return ( info != null ) ? GameStateManager.GetEquipTexture( ( 0 < info.family_cn ) ? info.family_cn : info.cn ) : null;
	}

	/// <summary>
	/// 強化: materials go into before; after is the base as the server returned it.
	/// </summary>
	public void ExecMix( UserEquipItem before, UserEquipItem after, UserEquipItem[] materials, EquipMixCardGet.ESuccess success, System.Action end )
	{
		StartCoroutine( Mix( before, after, materials, success, end ) );
	}

	private IEnumerator Mix( UserEquipItem before, UserEquipItem after, UserEquipItem[] materials, EquipMixCardGet.ESuccess success, System.Action end )
	{
		bool over = before.m_userData.level_break_count_max < after.m_userData.level_break_count_max;
		m_sDirection.SetEffect( over ? EquipMixDir.EEffectType.eOVER : EquipMixDir.EEffectType.eMIX );
		m_sDirection.SetTextures( materials.Select( x => GetCardTexture( x.m_masterData ) ).ToArray() );
		yield return StartCoroutine( PlayDirection() );

		m_sCardGet.SetMix( GetCardTexture( after.m_masterData ), success, before, after );
		yield return StartCoroutine( m_sCardGet.MixLevelUp() );
		yield return StartCoroutine( WaitTap() );
		m_sCardGet.gameObject.SetActive( false );

		m_sLevelUp.gameObject.SetActive( true );
		m_sLevelUp.SetTexture( after );
		yield return StartCoroutine( m_sLevelUp.StartDetail( before, after ) );
		m_sLevelUp.gameObject.SetActive( false );

		End( end );
	}

	/// <summary>
	/// 進化: equipId is the evolved gear; an arousal recipe plays its own effect.
	/// </summary>
	public void ExecEvol( int equipId, Master.RecipeEquipInfo recipe, bool isNew, System.Action end )
	{
		StartCoroutine( Evol( equipId, recipe, isNew, end ) );
	}

	private IEnumerator Evol( int equipId, Master.RecipeEquipInfo recipe, bool isNew, System.Action end )
	{
		bool arousal = ( recipe.recipe_type == (int)ERecipeType.eAROUSAL );
		m_sDirection.SetEffect( arousal ? EquipMixDir.EEffectType.eEVOL_AROUSAL : EquipMixDir.EEffectType.eEVOL );
		m_sDirection.SetTextures( new Texture[] { GetCardTexture( MasterData.Equip.Find( recipe.base_cn ) ) } );
		yield return StartCoroutine( PlayDirection() );

		UserEquipItem after = UserEquipItem.Find( equipId );
		if( after != null )
		{
			if( arousal )
			{
				m_sCardGet.SetEvolArousal( after, isNew );
			}
			else
			{
				m_sCardGet.SetEvol( after, isNew );
			}
			yield return StartCoroutine( WaitTap() );
			m_sCardGet.gameObject.SetActive( false );
		}
		End( end );
	}

	/// <summary>
	/// 造形: the modifier modifierCn went onto the gear equipId.
	/// </summary>
	public void ExecCreator( long equipId, int modifierCn, System.Action end )
	{
		StartCoroutine( Creator( equipId, modifierCn, end ) );
	}

	private IEnumerator Creator( long equipId, int modifierCn, System.Action end )
	{
		m_sDirection.SetEffect( EquipMixDir.EEffectType.eCREATOR );
		Master.ModifierInfo modifier = MasterData.Modifier.Find( modifierCn );
		string path = ( modifier != null ) ? GameStateManager.GetPlanIconTexturePath( ( 0 < modifier.icon_cn ) ? modifier.icon_cn : modifier.cn ) : string.Empty;
		Object[] assets = AssetBundleManager.IsLoad( path ) ? AssetBundleManager.Get( path ) : null;
		m_sDirection.SetModifier( ( assets != null && 0 < assets.Length ) ? assets[0] as Texture : null );
		yield return StartCoroutine( PlayDirection() );

		UserEquipItem after = UserEquipItem.Find( equipId );
		if( after != null )
		{
			m_sCardGet.SetCreator( after );
			yield return StartCoroutine( WaitTap() );
			m_sCardGet.gameObject.SetActive( false );
		}
		End( end );
	}

	/// <summary>
	/// Shows the effect until its animation has played.
	/// </summary>
	private IEnumerator PlayDirection()
	{
		m_sDirection.gameObject.SetActive( true );
		Animation anim = m_sDirection.m_animation;
		if( anim != null && anim.Play() )
		{
			while( anim.isPlaying )
			{
				yield return null;
			}
		}
		m_sDirection.gameObject.SetActive( false );
	}

	private IEnumerator WaitTap()
	{
		m_goTouchScreen.SetActive( true );
		// The tap that may still be down from the last step does not count.
		yield return null;
		while( !Util.IsTapScreen() )
		{
			yield return null;
		}
		m_goTouchScreen.SetActive( false );
		Sound_Manager.SE.PlaySE( ESEMenuKind.eSELECT );
	}

	private void End( System.Action end )
	{
		if( end != null )
		{
			end();
		}
	}
}
