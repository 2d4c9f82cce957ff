/*
 * Names the user/Status endpoint and leaves request bodies and response handling entirely to the
 * base class.
 */
using UnityEngine;

public class APIUserStatus : APIBase {

	//==================================================
	//リクエスト作成
	//==================================================
	public override string GetURL()
	{
		return "user/Status";
	}
	#region Response

	//==================================================
	//レスポンス作成
	//==================================================
	#endregion
}
