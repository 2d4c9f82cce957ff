/*
 * Transfers an account to this device through user/Transfer without a session part. Init gathers
 * the transfer id and password, together with the current GUID and platform, into one request
 * object. GetResJson serialises that object. On the response, Receive takes over the returned user
 * id only when the response carries a user.
 */
using UnityEngine;
using LitJson;
using System.Collections;

public class APIUserTransfer : APIBase {
	#region Request
	//==================================================
	//リクエスト情報
	//==================================================
	private class Info {
		public string trs_id
		{ set; get; }
		public string trs_pass
		{ set; get; }
		public string guid
		{ set; get; }
		public int platform
		{ set; get; }
	}
	//リクエスト情報
	private Info	m_sInfo = new Info ();
	//==================================================
	//リクエスト作成
	//==================================================
	public override bool IsIgnoreSession
	{
		get { return true; }
	}
	
	public override string GetSesJson()
	{
		return string.Empty;
	}
	
	public void Init( string code,string pass )
	{
		m_sInfo.trs_id = code;
		m_sInfo.trs_pass = pass;
		// GUID and platform are captured when Init runs, not when the JSON is built, so a later
		// change in GameStateManager is not sent.
		m_sInfo.guid = GameStateManager.GUID;
		m_sInfo.platform = (int)GameStateManager.PlatformType;
	}
	
	public override string GetResJson()
	{
		return JsonMapper.ToJson (m_sInfo);
	}
	
	public override string GetURL()
	{
		return "user/Transfer";
	}
	#endregion
	#region Response
	//==================================================
	//レスポンス作成
	//==================================================
	public override System.Collections.IEnumerator Receive(ResponseData data)
	{
		// A response without a user leaves the existing UserID unchanged.
		if ( data.user != null )
		{ 
			GameStateManager.UserID = data.user.id;
		} 
			yield break;
	}
	#endregion
}
