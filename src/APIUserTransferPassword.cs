/*
 * Sets the account transfer password at user/TransferPassword, sending the password and its
 * repeated entry as trs_pass and cnf_pass. The two values are not compared here.
 */
using UnityEngine;
using LitJson;

public class APIUserTransferPassword : APIBase {
	#region Request
	//==================================================
	//リクエスト情報
	//==================================================
	private class Info {
		public string trs_pass
		{ set; get; }
		public string cnf_pass
		{ set; get; }
	}
	//リクエスト情報
	private Info	m_sInfo = new Info ();
	//==================================================
	//リクエスト作成
	//==================================================
	public void Init( string pass,string re )
	{
		// Both values are stored as given; without a call to Init, both fields are sent as null.
		m_sInfo.trs_pass = pass;
		m_sInfo.cnf_pass = re;
	}
	
	public override string GetResJson()
	{
		return JsonMapper.ToJson (m_sInfo);
	}
	
	public override string GetURL()
	{
		return "user/TransferPassword";
	}
	#endregion
	#region Response
	//==================================================
	//レスポンス作成
	//==================================================

	#endregion
}
