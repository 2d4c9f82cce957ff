/*
 * Logs a user in at user/Login. Init copies the device type and noah_id into a request object kept
 * by the instance, and GetResJson later adds the GUID and platform to that same object. GetSesJson
 * sends the stored user id as the session part. On the response, Receive resets the NetworkManager
 * session counter and, when a positive user id is known, initialises PnoteObject with that id and
 * the server type.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class APIUserLogin : APIBase {
	#region Request
	//==================================================
	//リクエスト情報
	//==================================================
	private class LoginInfo {
		public LoginInfo()
		{
		}

		public string guid
		{ set; get; }
		public int platform
		{ set; get; }
		public string device_type {set;get;}
		public int noah_id {set;get;}
	}
	private class SessionInfo {
		public int user_id
		{ set; get; }
	}
	//リクエスト情報
	private LoginInfo	m_sInfo = new LoginInfo ();
	
	public APIUserLogin()
	{
	}

	/// <summary>
	/// Call this before GetResJson; otherwise device_type and noah_id are sent at their defaults,
	/// null and 0.
	/// </summary>
	public void Init()
	{
		m_sInfo.device_type = GameStateManager.DeviceType;
		m_sInfo.noah_id = GameStateManager.NOAHID;
	}
	
	//==================================================
	//リクエスト作成
	//==================================================
	public override string GetSesJson()
	{
		SessionInfo info = new SessionInfo ();
		info.user_id = GameStateManager.UserID;
		
		return JsonMapper.ToJson (info);
	}
	
	public override string GetResJson()
	{
		m_sInfo.guid = GameStateManager.GUID;
		m_sInfo.platform = (int)GameStateManager.PlatformType;
		
		return JsonMapper.ToJson (m_sInfo);
	}
	
	public override string GetURL()
	{
		return "user/Login";
	}

	#endregion
	#region Response
	//==================================================
	//レスポンス作成
	//==================================================
	public override System.Collections.IEnumerator Receive(ResponseData data)
	{
		// 認証が通った時点で認証キーを初期動
		NetworkManager.SessionCounter = 0;
		// A UserID of 0 or below counts as no user, and PnoteObject.Init is skipped.
		if ( GameStateManager.UserID > 0 )
		{
			PnoteObject.Init(GameStateManager.UserID,GameStateManager.Server.type);
		}
		yield break;
	}

	#endregion
}
