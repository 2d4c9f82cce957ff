/*
 * Calls user/RecoveryAp with a single value, which Init stores as item_cn before GetResJson
 * serialises it. The session part and response handling come from the base class.
 */
using UnityEngine;
using LitJson;

public class APIUserRecoveryAP : APIBase {
	#region Request
	//==================================================
	//リクエスト情報
	//==================================================
	private class Info {
		public int item_cn
		{ set; get; }
	}
	//リクエスト情報
	private Info	m_sInfo = new Info ();
	//==================================================
	//リクエスト作成
	//==================================================
	public void Init(int cn)
	{
		// Without a call to Init, item_cn is serialised as 0.
		m_sInfo.item_cn = cn;
	}
	
	public override string GetResJson()
	{
		return JsonMapper.ToJson (m_sInfo);
	}
	
	public override string GetURL()
	{
		return "user/RecoveryAp";
	}
	#endregion
	#region Response
	//==================================================
	//レスポンス作成
	//==================================================
	#endregion
}
