/*
 * Asks user/Create to create a user without a session part, sending the device GUID and the
 * platform as an integer. Receive then stores the returned user id in GameStateManager, where
 * APIUserLogin later reads it for its session JSON.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class APIUserCreate : APIBase {
	#region Request
	//==================================================
	//リクエスト情報
	//==================================================
	private class CreateInfo {
		public string guid
		{ set; get; }
		public int platform
		{ set; get; }
	}
	
	//==================================================
	//リクエスト作成
	//==================================================
	public override 	bool IsIgnoreSession
	{
		get{ return true; }
	}
	
	public override string GetSesJson()
	{
		return string.Empty;
	}
	
	public override string GetResJson()
	{
		var info = new CreateInfo ();
		info.guid = GameStateManager.GUID;
		// The platform enum is cast to its integer value, so the JSON carries a number instead of
		// a name.
		info.platform = (int)GameStateManager.PlatformType ;
		return JsonMapper.ToJson (info);
	}
	
	public override string GetURL()
	{
		return "user/Create";
	}

	#endregion
	#region Response
	//==================================================
	//レスポンス作成
	//==================================================
	public override System.Collections.IEnumerator Receive(ResponseData data)
	{
		// This overwrites any earlier UserID; the coroutine then ends at once without waiting a
		// frame.
		GameStateManager.UserID = data.user.id;
		yield break;
	}
	#endregion
	
}
