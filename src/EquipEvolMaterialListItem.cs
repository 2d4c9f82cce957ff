/*
 * One row of the material list. It shows either a master material through MaterialIcon or an
 * evolution item through an asset-bundle texture, as name×needed with the held count in
 * parentheses. The button turns grey when held is below needed. Each SetParam overload hides the
 * other's icon and clears the other's reference, so Material and Item tell which kind the row
 * shows.
 */
using UnityEngine;

public class EquipEvolMaterialListItem : MonoBehaviour
{
  public UIButton m_button;
  public UITexture m_itemIcon;
  public MaterialIcon m_icon;
  public UISprite m_disable;
  public UILabel  m_name;
  public UILabel  m_quantity;
  public GameObject m_removeButton;

  private Master.MaterialInfo m_sMaterial;//なにならない時はnull
  private Master.ItemInfo m_sItem;//アイテムで進化する場合のもの

  public Master.MaterialInfo Material { get { return m_sMaterial; } }
  public Master.ItemInfo Item { get { return m_sItem; } }


  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }

  /// <summary>
  /// isNoGet replaces the name with "？", and require false shows the remove button. For example,
  /// need 3 with 5 held gives "(5)" with a white button.
  /// </summary>
  public void SetParam( Master.MaterialInfo material, int needNum,int quantity, bool isNoGet,bool require = true )
  {
    m_sMaterial = material;

    string text = (isNoGet) ? "？" : material.name;
    m_icon.gameObject.SetActive(true);
    m_icon.SetParam(material,false,-1,false,false);
    m_name.text = string.Format( "{0}×{1}", text, needNum );
    m_quantity.text = string.Format( "({0})", quantity );
    m_removeButton.SetActive( !require );

    if( quantity >= needNum )
    {
      SetBtnColor( m_button, true );
      Color c = m_quantity.color;
      c.r = 180.0f;
      c.g = 0;
      c.b = 0;
    }
    else
    {
      SetBtnColor( m_button, false );
      Color c = m_quantity.color;
      c.r = 53.0f;
      c.g = 0;
      c.b = 0;
    }
    m_itemIcon.gameObject.SetActive(false);
    m_sItem = null;
  }

  /// <summary>
  /// Item rows always show the remove button and set Item, which IsUseExItem checks.
  /// </summary>
  public void SetParam(Master.ItemInfo item,int needNum, int quantity, bool isNoGet)
  {
    m_itemIcon.gameObject.SetActive(true);
    AttachAssetBundleTexture.Set(m_itemIcon, GameStateManager.GetEvolItemIconTexturePath(item));
    m_name.text = string.Format("{0}×{1}", item.name, needNum);
    m_quantity.text = string.Format("({0})", quantity);
    m_removeButton.SetActive(true);

    if( quantity >= needNum )
    {
      SetBtnColor( m_button, true );
      Color c = m_quantity.color;
      c.r = 180.0f;
      c.g = 0;
      c.b = 0;
    }
    else
    {
      SetBtnColor( m_button, false );
      Color c = m_quantity.color;
      c.r = 53.0f;
      c.g = 0;
      c.b = 0;
    }
    m_icon.gameObject.SetActive(false);
    m_sItem = item;
    m_sMaterial = null;
  }

  /// <summary>
  /// All four button states get the same colour, so the row stays white or grey whatever the
  /// interaction.
  /// </summary>
  private void SetBtnColor( UIButton btn, bool enable )
  {
    Color c = Color.white;
    if( !enable )
    {
      c = Color.grey;
    }
    btn.defaultColor = c;
    btn.hover = c;
    btn.pressed = c;
    btn.disabledColor = c;
  }
}
