/*
 * Spawns a floating damage-number popup from a Resources prefab, fills its label and registers it
 * with FollowUIManager to follow a target, adding a separate popup when critical is set. The
 * static counter siPrio gives each registration a rising priority. Update destroys the popup once
 * its child Animation stops.
 */
using UnityEngine;

/// <summary>
/// ダメージ表示ポップアップ.
/// </summary>
public class BattleEleDamageNumber : MonoBehaviour
{
	public static int siPrio = 0;
	
	/// <summary>
	/// Indexed by (int)EDispType, so the order must match the enum: strong and normal 1.0, weak
	/// 0.8, weakest 0.6.
	/// </summary>
	private static readonly float[] scDispSize = {
	1.0f,
	1.0f,
	1.0f*0.8f,
	1.0f*0.6f,
	};
	/// <summary>
	/// Indexed by (int)EElement; index 0 adds no prefix.
	/// </summary>
	private static readonly string[] scElementPrefix = {
		string.Empty
		, "(n001)"
		, "(n002)"
		, "(n003)"
		, "(n004)"
		, "(n005)"
	};	
	private Animation m_sAnim;
	public UILabel m_damage = null;
	public enum EDispType{
		eSTRONG,
		eNORMAL,
		eWEAK,
		eWEAKEST,
	}
	
	// Update is called once per frame
	public void Update () 
	{
		// m_sAnim stays null until Init runs, so nothing is destroyed before then.
		if( m_sAnim != null && m_sAnim.isPlaying == false )
		{
			Destroy( gameObject );
		}
		
	
	}	
	
	public void Init( int num,bool critical,EElement atkElement )
	{
		//Prefix.
		string prefix = scElementPrefix[(int)atkElement];
		// The label is shown only for negative values, e.g. -120 with no element reads "-120".
		if( num < 0 )
		{
			m_damage.gameObject.SetActive( true );
			m_damage.text = prefix + num.ToString();
		}
		
		m_sAnim = gameObject.GetComponentInChildren<Animation>();
	}
	
	public static void Spawn( GameObject target,int num,bool critical,EElement atkElement=EElement.eNONE, EElementCompatible comp=EElementCompatible.eNORMAL )
	{
		//ダメージ表示.
		GameObject o = Instantiate(Resources.Load( "Battle/hp_num_damege")) as GameObject;
		BattleEleDamageNumber cs = o.GetComponent<BattleEleDamageNumber>();
		cs.Init( num,critical,atkElement );
		FollowUIManager.Regist( target, o, new Vector3( 0.0f , 1.0f,-1.0f ), siPrio++ );

		//属性相性サイズ.
		EDispType type = EDispType.eNORMAL;
		// Any other compatibility keeps eNORMAL, giving scale 1.0.
		switch( comp )
		{
		case EElementCompatible.eSTRONG:
			type = EDispType.eSTRONG;
			break;
		case EElementCompatible.eWEAK:
			type = EDispType.eWEAK;
			break;
		case EElementCompatible.eWEAKEST:
			type = EDispType.eWEAKEST;
			break;
		}
		o.transform.localScale = new Vector3( scDispSize[(int)type], scDispSize[(int)type], scDispSize[(int)type] );

		
		//クリティカル.
		if( critical == true )
		{
			o = Instantiate(Resources.Load( "Battle/hp_critical" )) as GameObject;
			FollowUIManager.Regist( target, o, new Vector3( 0.0f , 0.5f,-1.0f ),  siPrio++ );
			// The critical popup is removed after one second, whatever its animation does.
			Destroy( o , 1.0f );
		}

	}
	
}
