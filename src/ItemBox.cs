/*
 * Shows a single reward in a box. The box picture comes from the drop grade, and the content
 * picture and caption come from the reward kind, looked up in master data by its CN. A caller
 * fills the box through one of the SetParam overloads, or through the long StartAnimation
 * overload, which also applies the display options. StartAnimation then activates the object and
 * plays the in animation. A tap is accepted only after the current animation ends and starts the
 * out animation. When the out animation ends, the object hides itself and runs the callback stored
 * by StartAnimation.
 */
using UnityEngine;

/// <summary>
/// アイテムボックス.
/// </summary>
public class ItemBox : MonoBehaviour {
	/// <summary>
	/// ボックスカラー.
	/// </summary>
	private enum EBoxColor{
		/// <summary>
		/// These numbers go into the box sprite names, so eWOOD, eSILVER and eGOLD give 11, 12 and
		/// 13, and any new value needs matching sprites in the atlas.
		/// </summary>
		eWOOD = 11,
		eSILVER,
		eGOLD,
	};

	/// <summary>
	/// ボックス情報.
	/// </summary>
	public class BoxInfo{
		/// <summary>
		/// Tells which of the four payload fields below was filled by the constructor; the other
		/// three stay null, and SetParam(BoxInfo) reads only the one that matches.
		/// </summary>
		public EGetType 		m_type;
		public EDropGrade		m_grade;
		public ResponseGet.GetItemInfo 		m_item;
		public ResponseGet.GetEquipInfo		m_equip;
		public ResponseGet.GetMaterialInfo	m_material;
		public ResponseGet.GetModifierInfo	m_modifier;
		public bool				m_new;

		private BoxInfo(){
		}
		/// <summary>
		/// The public constructors chain to this one. The item constructor passes no isNew, so item
		/// rewards always have m_new false.
		/// </summary>
		private BoxInfo( EDropGrade grade, bool isNew = false ){
			m_grade = grade;
			m_new = isNew;
		}
		public BoxInfo( ResponseGet.GetItemInfo info, EDropGrade grade ) : this(grade){
			m_type	= EGetType.eITEM;
			m_item	= info;
		}
		public BoxInfo( ResponseGet.GetEquipInfo info, EDropGrade grade, bool isNew ) : this(grade, isNew){
			m_type	= EGetType.eEQUIP;
			m_equip	= info;
		}
		public BoxInfo( ResponseGet.GetMaterialInfo info, EDropGrade grade, bool isNew ) : this(grade, isNew){
			m_type		= EGetType.eMATERIAL;
			m_material	= info;
		}
		public BoxInfo( ResponseGet.GetModifierInfo info, EDropGrade grade, bool isNew ) : this(grade, isNew){
			m_type		= EGetType.eMODIFIER;
			m_modifier	= info;
		}
	};

	public AnimationController			m_anim;			// アニメーションコントローラ
	public UISprite						m_sprBoxClose;	// ボックス画像(開く前)
	public UISprite						m_sprBoxOpen;	// ボックス画像(開いている)
	public UISprite						m_sprNew;
	[UnityEngine.Serialization.FormerlySerializedAsAttribute("m_texArmor")]
	public UITexture					m_texture;	// 装備画像
	public UISprite						m_sprIconMaterial;
	public UISprite						m_sprIconItem;
	public UILabel						m_labItemNum;	// アイテム個数
	public UILabel						m_labMapName;
	public UISprite						m_sprBack;
	public UISprite						m_sprTouchScreen;
	public UILabel						m_labGetItem;	// ゲット文字
	private bool						m_isInPlaying = false;
	/// <summary>
	/// Held from StartAnimation until OnEndOutAnimation. Each StartAnimation call overwrites it,
	/// and passing null clears an earlier callback.
	/// </summary>
	private System.Action				m_endAction;

	public void SetOption( bool useBack, bool useLabel, bool useTouchScreen ){
		m_sprBack.gameObject.SetActive( useBack );
		m_sprTouchScreen.gameObject.SetActive( useTouchScreen );
		m_labGetItem.gameObject.SetActive( useLabel );
	}

	/// <summary>
	/// アニメーション開始.
	/// </summary>
	/// <param name="grade">報酬レア設定.</param>
	/// <param name="type">アイテム種類.</param>
	/// <param name="cn">マスターデータＣＮ.</param>
	/// <param name="num">アイテム個数.</param>
	public void StartAnimation( EDropGrade grade, EGetType type, int cn, int num, bool isNew = false, bool useBack = true, bool useLabel = true, bool useTouchScreen = true, System.Action endAction = null ){
		this.SetParam( grade, type, cn, num, isNew );
		// Must run after SetParam, because ResetObject inside SetParam hides the back and
		// touch-screen sprites; this call then turns them back on according to the flags.
		this.SetOption( useBack, useLabel, useTouchScreen );
		m_endAction = endAction;
		this.gameObject.SetActive( true );
		m_anim.PlayInAnimation();
	}

	/// <summary>
	/// Sets no content and no options, so the box shows whatever an earlier SetParam and SetOption
	/// left on it.
	/// </summary>
	public void StartAnimation( System.Action endAction = null ){
		m_endAction = endAction;
		this.gameObject.SetActive( true );
		m_anim.PlayInAnimation();
	}

	/// <summary>
	/// イン終了.
	/// </summary>
	public virtual void OnEndInAnimation(){
		
	}
	
	/// <summary>
	/// アウト終了.
	/// </summary>
	public virtual void OnEndOutAnimation(){
		// The object is hidden before the callback runs, so a callback that calls StartAnimation
		// again leaves the box active.
		this.gameObject.SetActive( false );
		if( m_endAction != null ){
			m_endAction();
		}
	}

	/// <summary>
	/// タップ.
	/// </summary>
	public virtual void OnTap(){
		// Taps that arrive while an animation is still playing are ignored.
		if( m_anim.IsAnimationEnd() == true ){
			m_anim.PlayOutAnimation();
		}
	}

	/// <summary>
	/// セットパラメータ.
	/// </summary>
	/// <param name="box">Box.</param>
	public void SetParam( BoxInfo box ){
		// Each case passes the CN and count from the payload that matches m_type. A type not
		// listed here changes nothing.
		switch( box.m_type ){
		case EGetType.eITEM:		this.SetParam( box.m_grade, box.m_type, box.m_item.cn, box.m_item.count, box.m_new );	break;
		// Equipment has no count, so 0 is passed and the count label stays empty.
		case EGetType.eEQUIP:		this.SetParam( box.m_grade, box.m_type, box.m_equip.cn, 0, box.m_new );					break;
		case EGetType.eMATERIAL:	this.SetParam( box.m_grade, box.m_type, box.m_material.cn, box.m_material.count, box.m_new );	break;
		case EGetType.eMODIFIER:	this.SetParam( box.m_grade, box.m_type, box.m_modifier.cn, box.m_modifier.count, box.m_new );	break;
		}
	}

	/// <summary>
	/// セットパラメータ.
	/// </summary>
	/// <param name="grade">報酬レア設定.</param>
	/// <param name="type">アイテム種類.</param>
	/// <param name="cn">マスターデータＣＮ.</param>
	/// <param name="num">アイテム個数.</param>
	public void SetParam( EDropGrade grade, EGetType type, int cn, int num, bool isNew = false ){
		// リセット
		this.ResetObject();
		// ボックス設定
		this.SetBoxColor( grade );
		m_sprNew.gameObject.SetActive( isNew );

		// アイテム個数テキスト
		if( num > 0 ){
			// Only a count above zero is written. For 0 or less the label keeps the empty text set
			// by ResetObject, while a count of 1 still shows as "1".
			m_labItemNum.text = num.ToString();
		}

		// Picks the picture and the name text. The count label was already set above, whatever the
		// type.
		switch( type ){
		case EGetType.eITEM:
			this.SetItem( cn, num );
			break;
		case EGetType.eEQUIP:
			this.SetEquip( cn );
			break;
		case EGetType.eMATERIAL:
			this.SetMaterial( cn );
			break;
		case EGetType.eMODIFIER:
			this.SetModifier( cn );
			break;
		}
		
	}

	/// <summary>
	/// セットパラメータ.
	/// </summary>
	/// <param name="grade">報酬レア設定.</param>
	/// <param name="itemAtlas">アイコンアトラス.</param>
	/// <param name="spriteName">スプライト名.</param>
	public void SetParam( EDropGrade grade, UIAtlas itemAtlas, string spriteName ){
		// リセット
		this.ResetObject();
		// ボックス設定
		this.SetBoxColor( grade );
		
		// Shows an atlas sprite in place of the texture. The name and count labels stay empty, and
		// the New mark stays hidden.
		m_sprIconItem.atlas = itemAtlas;
		m_sprIconItem.spriteName = spriteName;
		m_sprIconItem.gameObject.SetActive( true );
	}

	/// <summary>
	/// 表示物をすべて消す.
	/// </summary>
	private void ResetObject(){
		// Every SetParam starts here. m_labGetItem is not cleared, so its last text stays whenever
		// a Set method does not overwrite it.
		m_sprBack.gameObject.SetActive( false );
		m_sprTouchScreen.gameObject.SetActive( false );
		m_sprNew.gameObject.SetActive( false );
		m_texture.gameObject.SetActive( false );
		m_sprIconMaterial.gameObject.SetActive( false );
		m_sprIconItem.gameObject.SetActive( false );
		m_labItemNum.text = string.Empty;
		m_labMapName.text = string.Empty;
		// Left active with empty text, so the name area can be filled by whichever Set method runs
		// next.
		m_labMapName.gameObject.SetActive( true );
	}

	/// <summary>
	/// アイテム設定.
	/// </summary>
	/// <param name="cn">マスターデータＣＮ.</param>
	/// <param name="num">アイテム個数.</param>
	private void SetItem( int cn, int num ){
		// 参照
		Master.ItemInfo master = MasterData.Item.Find( cn );
		
		// The texture is picked through the icon CN stored on the master row, not through the item
		// CN itself.
		string assetName = GameStateManager.GetItemIconTexturePath( master.GetIconCn() );
		if( m_texture != null ){
			AttachAssetBundleTexture.Set( m_texture, assetName );
			m_texture.gameObject.SetActive( true );
		}

		// Gives the texture the size of the item sprite, so a loaded texture takes the same space
		// as an atlas icon.
		if( m_sprIconItem != null ){
			m_texture.width = m_sprIconItem.width;
			m_texture.height = m_sprIconItem.height;
		}

		if( master != null ){
			m_labMapName.text = master.name;
			// With ResizeFreely the label grows to fit. For num 3 the text is the name, a line
			// break, then "×3", and for num 1 it is the name alone.
			m_labMapName.overflowMethod = UILabel.Overflow.ResizeFreely;

			if (num > 1)
			{
				m_labMapName.text += "\n×" + num.ToString();
			}

		}

		// テキスト
		if( m_labGetItem != null && master != null ){
			string numText = "";
			if (num > 1)
			{
				numText = "×" + num.ToString();
			}

			// For num 3 this gives the name followed by "×3をゲット！". For num 1 or less, numText
			// stays empty.
			m_labGetItem.text = string.Format("{0}{1}をゲット！", master.name, numText);
		}
	}

	/// <summary>
	/// 装備設定.
	/// </summary>
	/// <param name="cn">マスターデータＣＮ.</param>
	private void SetEquip( int cn ){
		// 参照
		Master.EquipInfo master = MasterData.Equip.Find( cn );
		
		// The path is built from the equipment family CN. No size is set here, so the texture
		// keeps the width and height it last had.
		string assetName = "armor/" + GameStateManager.GetEquipSpriteName(master.family_cn);
		if( m_texture != null ){
			AttachAssetBundleTexture.Set( m_texture, assetName );
			m_texture.gameObject.SetActive( true );
		}

		if( master != null ){
			m_labMapName.text = master.name;
		}
		// テキスト
		if( m_labGetItem != null && master != null ){
			m_labGetItem.text = string.Format("{0}をゲット！", master.name);
		}
	}

	/// <summary>
	/// 素材設定.
	/// </summary>
	/// <param name="cn">マスターデータＣＮ.</param>
	private void SetMaterial( int cn ){
		// Unlike items, the texture path is built straight from the material CN, before the master
		// row is looked up.
		string assetName = GameStateManager.GetMaterialIconTexturePath(cn);
		if( m_texture != null ){
			AttachAssetBundleTexture.Set( m_texture, assetName );
			m_texture.gameObject.SetActive( true );
		}

		// Gives the texture the size of the material sprite, in the same way SetItem does with the
		// item sprite.
		if( m_sprIconMaterial != null ){
			m_texture.width = m_sprIconMaterial.width;
			m_texture.height = m_sprIconMaterial.height;
		}

		// 参照
		Master.MaterialInfo master = MasterData.Material.Find( cn );
		if( master != null ){
			m_labMapName.text = master.name;
		}
		// テキスト
		if( m_labGetItem != null && master != null ){
			m_labGetItem.text = string.Format("{0}をゲット！", master.name);
		}
	}

	/// <summary>
	/// 称号設定.
	/// </summary>
	/// <param name="cn">マスターデータＣＮ.</param>
	private void SetModifier( int cn ){
		Master.ModifierInfo master = MasterData.Modifier.Find( cn );
		// The icon path comes from icon_cn on the master row. Like equipment, no size is set.
		string textureName = GameDefine.GetModifierAssetPathIcon( master.icon_cn );

		if( m_texture != null ){
			m_texture.gameObject.SetActive( true );
			AttachAssetBundleTexture.Set( m_texture, textureName );
		}

		// 参照
		if( master != null ){
			m_labMapName.text = master.name;
		}
		// テキスト
		if( m_labGetItem != null && master != null ){
			m_labGetItem.text = string.Format("{0}をゲット！", master.name);
		}
	}

	/// <summary>
	/// ボックスカラー設定.
	/// </summary>
	/// <param name="color">カラー.</param>
	private void SetBoxColor( EBoxColor color ){
		// The number is padded to three digits, so eSILVER (12) gives "012_icon_item" for the
		// closed box and "012_icon_item_open" for the open one.
		m_sprBoxClose.spriteName = string.Format("{0:000}_icon_item", (int)color);
		m_sprBoxOpen.spriteName = string.Format("{0:000}_icon_item_open", (int)color);
	}

	/// <summary>
	/// ボックスカラー設定.
	/// </summary>
	/// <param name="grade">レア度.</param>
	private void SetBoxColor( EDropGrade grade ){
		switch( grade ){
		// Any grade not listed here falls through to the wood box.
		default:
		case EDropGrade.eNORMAL:	this.SetBoxColor( EBoxColor.eWOOD );		break;
		case EDropGrade.eSILVER:	this.SetBoxColor( EBoxColor.eSILVER );		break;
		case EDropGrade.eGOLD:		this.SetBoxColor( EBoxColor.eGOLD );		break;
		}
	}
}
