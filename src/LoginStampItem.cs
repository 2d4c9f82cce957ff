/*
 * Draws one login-bonus slot: an item or box icon, a caption label and a stamp mark on the slot's
 * own sprite. LoginBonusManager calls Init, then SetOpend or SetClosed, and later StartStampAnim.
 * Each of these ends in SetIconData, which hands icon ids back to the manager to resolve sprites.
 * Child objects are found by fixed names and cached on first use.
 */
using UnityEngine;

public class LoginStampItem : MonoBehaviour
{
	const string ITEM_SPRITE_FORMAT = "{0:000}_icon_item";//アイテム画像
	const string BOX_SPRITE_FORMAT = "icon_a{0}";

	enum EIconAction
	{
		eNONE = 0,
		eBOX,//ボックス
	}

	UILabel m_NumLabel = null;
	UISprite m_ItemSpriet = null;
	UISprite m_BoxSpriet = null;

	/// <summary>
	/// Lazily cached from this same object; its enabled flag is what shows the stamp mark.
	/// </summary>
	public UISprite m_StampSprite
	{
		get
		{
			if( _m_StampSprite == null )
			{
				_m_StampSprite = this.gameObject.GetComponent<UISprite>();
			}
			return _m_StampSprite;
		}
	}
	UISprite _m_StampSprite = null;

	public Animation m_StampAnim
	{
		get
		{
			if( _m_StampAnim == null )
			{
				_m_StampAnim = this.gameObject.GetComponent<Animation>();
			}
			return _m_StampAnim;
		}
	}
	Animation _m_StampAnim = null;

    LoginBonusNormal m_itemInfo = null;

	LoginBonusManager m_manager = null;

	/// <summary>
	/// Init hides the stamp mark, so the slot shows no stamp until SetOpend, SetStamped or a
	/// non-zero stamp id in SetIconData turns it on.
	/// </summary>
	public void Init( LoginBonusNormal item, LoginBonusManager manager )
	{
		m_manager = manager;

		m_StampSprite.enabled = false;

		m_itemInfo = item;
	}

	public LoginBonusNormal GetInfo()
	{
		return m_itemInfo;
	}
		
	//数字
	public UILabel GetNumberLabel()
	{
		// If the child with this name is missing, Find returns null and the next line throws.
		if( m_NumLabel == null )
		{
			var find = transform.Find( "lab0_number" );
			m_NumLabel = find.gameObject.GetComponent<UILabel>();
		}
		return m_NumLabel;
	}

	//アイテム
	public UISprite GetItemSprite()
	{
		if( m_ItemSpriet == null )
		{
			var find = transform.Find( "icon_item_nomal" );
			m_ItemSpriet = find.gameObject.GetComponent<UISprite>();
		}
		return m_ItemSpriet;
	}
		
	//ボックス
	public UISprite GetBoxSprite()
	{
		if( m_BoxSpriet == null )
		{
			var find = transform.Find( "icon_item_takara" );
			m_BoxSpriet = find.gameObject.GetComponent<UISprite>();
		}
		return m_BoxSpriet;
	}
	
	//スタンプアニメ開始
	public void StartStampAnim()
	{
		SetOpend();
		m_StampAnim.Play();
	}

	//ボックスかどうか
	public bool IsBox()
	{
		// An action of 1 matches EIconAction.eBOX.
		return m_itemInfo.perform != null && m_itemInfo.perform.action == 1;
	}

	//スタンプ済み
	public void SetStamped()
	{
		m_StampSprite.enabled = true;
	}

	public bool IsStampAnim()
	{
		return m_StampAnim.isPlaying;
	}

	public void SetStampSprite( int icon )
	{
		if( m_StampSprite != null )
		{
			m_manager.SetAtlusSprite( m_StampSprite.GetComponent<UISprite>(), icon );
		}
	}

	public void SetItemSprite( int icon )
	{
		if( GetItemSprite() != null )
		{
			m_manager.SetAtlusSprite( GetItemSprite(), icon );
		}
	}

	public void SetBoxSprite( int icon )
	{
		if( GetBoxSprite() != null )
		{
			m_manager.SetAtlusSprite( GetBoxSprite(), icon );
		}
	}

	public void SetOpend()
	{
		if( m_itemInfo == null )
		{
			return;
		}

		SetStamped();
		// Item id 0 has no entry in the manager's table, so the item sprite is disabled. The empty
		// caption keeps the label visible but with no text.
		SetIconData( 0, m_itemInfo.icon.opend, string.Empty );
	}
	public void SetClosed()
	{
		if( m_itemInfo == null )
		{
			return;
		}

		// Stamp id 0 disables the stamp sprite through SetAtlusSprite.
		SetIconData( m_itemInfo.icon.closed, 0, m_itemInfo.icon.caption );
	}

	public void SetPerform()
	{
		if( m_itemInfo == null )
		{
			return;
		}

		if( m_itemInfo.perform != null && m_itemInfo.perform.action != (int)EIconAction.eNONE )
		{
			SetIconData( m_itemInfo.icon.closed, m_itemInfo.icon.opend, m_itemInfo.icon.caption );
		}
		else
		{
			SetClosed();
		}
	}

	public void SetIconData( int icon, int stamp, string caption )
	{
		SetItemIcon( icon );
		// Only a null caption hides the label; an empty string shows it blank.
		if( caption != null )
		{
			GetNumberLabel().text = caption;
			GetNumberLabel().gameObject.SetActive( true );
		}
		else
		{
			GetNumberLabel().gameObject.SetActive( false );
		}
		SetStampSprite( stamp );
	}

	public void SetItemIcon( int icon )
	{
		// The atlas key from the manager's table picks which child to use, and the other child is
		// deactivated.
		if( m_manager.GetIconSpriteAtlus( icon ).Key == LoginBonusManager.EAtlus.eITEM )
		{//アイコン
			SetItemSprite( icon );
			GetBoxSprite().gameObject.SetActive( false );
		}
		else
		{//宝箱
			SetBoxSprite( icon );
			GetItemSprite().gameObject.SetActive( false );
		}
	}

	public void SetDisable()
	{
		GetItemSprite().gameObject.SetActive( false );
		GetNumberLabel().gameObject.SetActive( false );
		GetBoxSprite().gameObject.SetActive( false );
	}
}
