/*
 * Defines the base request object for the game's API calls and the JSON shapes sent with them.
 * Subclasses override GetURL, GetReqJson, GetResJson, Receive and Error, whose base versions
 * return empty strings or do nothing. GetSesJson builds the session block from live game state.
 * GetDebugJson builds an optional debug block from whichever debug flags are on. APIDebugPopup is
 * one subclass, returning a fixed popup payload for its debug URL.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class APIBase
{


	/// <summary>
	/// Public backing store for Result, so the result can be given through the constructor or set
	/// later.
	/// </summary>
	public APIResult m_dResult;

	public APIBase(APIResult ev)
	{
		m_dResult = ev;
	}

	public APIBase()
	{

	}


	/// <summary>
	/// Serialized by GetSesJson, where LitJson writes these property names as the JSON keys.
	/// </summary>
	public class SessionJSON
	{


		public SessionJSON ()
		{
				
		}
		public int ses_id {
			get;
			set;
		}

		public int ses_cnt {
			get;
			set;
		}

        public int client_ver 
        {
            get;
            set;
        }
	}

	public class DebugJSON
	{


		public DebugJSON ()
		{
			quest = new QuestInfo ();
		}
		public int ses {
			get;
			set;
		}

		public int user_id {
			get;
			set;
		}

		public QuestInfo quest {
			get;
			set;
		}

		public APInfo ap {
			get;
			set;
		}
		//クエストリクエストのデバッグよう情報
		public class QuestInfo
		{
			public QuestInfo ()
			{
				quest_disable = 1;
			}
			public int quest_disable {
				get;
				set;
			}
		}

		public class APInfo
		{
			public APInfo ()
			{
				ap_disable = 1;
			}
			public int ap_disable {
				get;
				set;
			}
		}

		public class PurchaseInfo
		{
			public PurchaseInfo ()
			{
				receipt_disable = 1;
			}
			public int receipt_disable {
				get;
				set;
			}
		}
	}





	/// <summary>
	/// Subclasses override this to return true; the base always answers false.
	/// </summary>
	public virtual bool IsIgnoreSession
	{
		get
		{
			return false;
		}
	}

	public APIResult Result
	{
		get
		{
			return m_dResult;
		}
		set
		{
			m_dResult = value;
		}
	}

	public virtual string GetSesJson ()
	{
		var sesjs = new SessionJSON () { 
			ses_id = GameStateManager.ResData.session.id,
			ses_cnt = NetworkManager.SessionCounter,
            client_ver = GameDefine.siClientVersion
		};
		return JsonMapper.ToJson (sesjs);
	}

	public virtual string GetReqJson ()
	{
		return string.Empty;
	}

	public virtual string GetResJson ()
	{
		return string.Empty;
	}

    /// <summary>
    /// Returns an empty string when no debug flag is on, and otherwise a JSON object holding only
    /// the enabled blocks.
    /// </summary>
    public string GetDebugJson()
    {
        string debug = string.Empty;
        if(DebugSatatus.GetState(DebugSatatus.EType.eSESSION) == true)
        {
            // Every fragment begins with a comma, so fragments can be appended in any combination
            // without tracking which came first.
            debug += ",\"ses\":0" + ",\"user_id\":" + GameStateManager.UserID;
        }
        if(DebugSatatus.GetState(DebugSatatus.EType.eIGNORE_QUEST_ERR) == true)
        {
            // The constructor sets quest_disable to 1, so this serializes as {"quest_disable":1}.
            DebugJSON.QuestInfo info = new DebugJSON.QuestInfo();
            string infoJson = JsonMapper.ToJson(info);
            debug += ",\"quest\":" + infoJson;
        }
        if(DebugSatatus.GetState(DebugSatatus.EType.eIGNORE_AP) == true)
        {
            DebugJSON.APInfo info = new DebugJSON.APInfo();
            string infoJson = JsonMapper.ToJson(info);
            debug += ",\"ap\":" + infoJson;
        }
        if(DebugSatatus.GetState(DebugSatatus.EType.ePURCHASE) == true)
        {
            DebugJSON.PurchaseInfo info = new DebugJSON.PurchaseInfo();
            string infoJson = JsonMapper.ToJson(info);
            debug += ",\"purchase\":" + infoJson;
        }
        if(string.IsNullOrEmpty(debug) == false)
        {
            // Drops the leading comma and wraps the rest in braces, e.g. with only eSESSION on and
            // UserID 5: {"ses":0,"user_id":5}.
            debug = "{" + debug.Substring(1) + "}";
        }
        return debug;
    }

	public virtual string GetURL ()
	{
		return string.Empty;
	}

	

	public virtual System.Collections.IEnumerator Receive (ResponseData data)
	{
		yield break;
	}

	public virtual void Error()
	{
		
	}



}

public class APIDebugPopup : APIBase
{
	class Info
	{
		public DispPopupInfo popup {
			get;
			set;
		}
	}

	public APIDebugPopup()
	{
	}

	public override string GetResJson()
	{
		DispPopupInfo info = new DispPopupInfo();
		info.type = 1;
		info.icon = 1;
		info.title = "title";
		info.message = "content";
		// The list is created with a capacity of 2 to hold both button entries.
		info.button = new System.Collections.Generic.List<DispPopupButtonInfo>( 2 );
		DispPopupButtonInfo button = new DispPopupButtonInfo();
		button = new DispPopupButtonInfo();
		button.name = "yes";
		button.action = 1;
		button.url = "test";
		info.button.Add(button);
		info.button.Add(button);

		Info param = new Info()
		{
			popup = info,
		};
		return JsonMapper.ToJson (param);
	}

	public override string GetURL ()
	{
		return "dbg/PopupTest";
	}
}
