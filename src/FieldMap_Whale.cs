/*
 * Tapping this field-map object finds the scene's LauncherManager and, if one exists, calls its
 * GotoWhale.
 */
using UnityEngine;
using Master;

/// <summary>
/// 鯨オブジェクト.
/// </summary>
public class FieldMap_Whale : FieldMap_Object
{
	#region メソッド
	//! コンストラクタ.
	public FieldMap_Whale()
	{
	}
	/// <summary>
	/// 選択
	/// </summary>
	public override void OnTap()
	{
		LauncherManager canvas = Object.FindObjectOfType<LauncherManager>();
		if (null != canvas)
		{
			canvas.GotoWhale();
		}
	}
	#endregion // メソッド
}
