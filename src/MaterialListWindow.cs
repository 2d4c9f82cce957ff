/*
 * Builds the material list page. GetMaterialList turns the inventory into entries, and
 * CreateItemList hands them to CreatePage with SetIconParam as the per-icon setter, then shows the
 * count against a fixed 999.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialListWindow : PageListBase
{
	/// <summary>
	/// アイコンリスト生成
	/// </summary>
	public virtual void CreateItemList( List<MaterialIcon.Info> list )
	{
		// ページを作成
		CreatePage<MaterialIcon, MaterialIcon.Info>(list, SetIconParam);

		// テキスト用に「現在所持数/最大所持数」設定
		SetHaveText( list.Count, 999 );
	}

	/// <summary>
	/// アイコン情報セット
	/// </summary>
    void SetIconParam( MaterialIcon icon, MaterialIcon.Info item )
	{
        icon.SetParam(item);
	}

	/// <summary>
	/// アイコンリスト用情報を得る(全アイテム分)
	/// </summary>
    public static List<MaterialIcon.Info> GetMaterialList(bool isNewCheck = false, bool isVend=false)
	{

		var list = new List<MaterialIcon.Info>();

		foreach( var data in UserMaterialItem.GetList() )
		{
			// Materials with a zero or negative count are left out.
			if( data.m_userMaterial.count <= 0 ) { continue; }

            // Short-circuits so that NewInfo.Check, which clears a flag once it reports it, runs
            // only when new-marking is requested.
            bool isNew = isNewCheck && UserMaterialItem.NewInfo.Check(data.m_masterMaterial.cn);

			// 売却可能リストに入れるMasterの売却素材を追加
			list.Add( new MaterialIcon.Info(data.m_masterMaterial, data.m_userMaterial.count, isNew, isVend) );
		}

		return list;
	}

}
