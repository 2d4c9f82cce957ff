/*
 * Sends a new handle name to user/NameUpdate. Init stores the name in a request object kept by the
 * instance, and GetResJson serialises it. The session part and response handling come from the
 * base class.
 */
using UnityEngine;
using LitJson;

public class APIUserNameUpdate : APIBase {
	#region Request
	//==================================================
	//リクエスト情報
	//==================================================
	private class Info {
		public string handle_name
		{ set; get; }
	}
	//リクエスト情報
	private Info	m_sInfo = new Info ();
	//==================================================
	//リクエスト作成
	//==================================================
	public void Init( string handleName )
	{
		// Init must run before GetResJson, or handle_name is sent as null.
		m_sInfo.handle_name = handleName;
	}
	
	public override string GetResJson()
	{
		return JsonMapper.ToJson (m_sInfo);
	}
	
	public override string GetURL()
	{
		return "user/NameUpdate";
	}
	#endregion
	#region Response
	//==================================================
	//レスポンス作成
	//==================================================
	#endregion
}
