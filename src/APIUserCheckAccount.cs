/*
 * Builds the request for the user/CheckAccount endpoint. It reports that the session is ignored
 * and returns an empty session JSON. The request JSON carries the stored user id and GUID from
 * GameStateManager.
 */
using UnityEngine;
using LitJson;

public class APIUserCheckAccount : APIBase {

	public APIUserCheckAccount()
	{
	}

	//==================================================
	//リクエスト情報
	//==================================================
	private class AccountInfo {
		public int user_id
		{ get; set; }
		public string guid
		{ get; set; }
	}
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

	public override string GetResJson()
	{
		AccountInfo info = new AccountInfo ();
		// The values are read when GetResJson is called, so they reflect GameStateManager at send
		// time rather than at construction.
		info.user_id = GameStateManager.UserID;
		info.guid = GameStateManager.GUID;
		
		return JsonMapper.ToJson(info);
	}

	public override string GetURL()
	{
		return "user/CheckAccount";
	}

	//==================================================
	//レスポンス作成
	//==================================================
}
