// Stand-in for the NoahUnity SDK (ad banners, offer wall and rewards: Noah,
// NoahHandlerInterface, NewJSON). Written from the scripts' calls. It answers as an SDK with no
// offer: it connects, takes commits and the user id, has no banner, no offer and no Noah id
// (GetNoahID is empty), and answers a banner or offer request with NoAd. Answers go, as the SDK's
// do, on a later frame, as messages with a JSON argument to the object named "Noah" (the handler
// names itself so); none go while the SDK is suspended or closed.
using System;
using System.Collections;
using LitJson;
using UnityEngine;

namespace NoahUnity
{
	/// <summary>What the SDK's callback object is (NoahHandler); the answers reach it as messages by name.</summary>
	public interface NoahHandlerInterface { }

	public class Noah
	{
		public enum ResultState { Failed = 0, Succeed = 1, ErrorAtNoah = 2, ActionInProcess = 3, ExcessiveCommit = 4, NoDelegate = 5, ActionCreateInvalid = 6, NoAd = 7, OfferSuccessAction = 8 }
		public enum BannerSize { DARK_BOTTOM }
		public enum BannerEffect { SLIDE }
		public enum Orientation { Portrait }

		static Noah s_instance;
		public static Noah Instance { get { return s_instance ?? (s_instance = new Noah()); } }

		bool m_connected, m_suspended, m_debug;
		string m_guid = string.Empty;
		BannerEffect m_bannerEffect;

		public static ResultState ConvertResultState(int result)
		{
			return Enum.IsDefined(typeof(ResultState), result) ? (ResultState)result : ResultState.Failed;
		}

		public void SetDebugMode(bool debug) { m_debug = debug; }
		public void Connect(string consumerKey, string secretKey, string actionId) { Connect(consumerKey, secretKey); }
		public void Connect(string consumerKey, string secretKey)
		{
			m_connected = true;
			Answer("OnConnect", ResultState.Succeed, null);
		}
		public void Commit(string actionId) { Answer("OnCommit", ResultState.Succeed, actionId); }
		public void SetGUID(string guid)
		{
			m_guid = guid;
			Answer("OnGUID", ResultState.Succeed, null);
		}
		public string GetNoahID() { return string.Empty; }
		public bool GetOfferFlag() { return false; }
		public bool GetBannerFlag() { return false; }
		public void SetBannerEffect(BannerEffect effect) { m_bannerEffect = effect; }
		public void GetBannerView(BannerSize size, int offsetX, int offsetY) { Answer("OnBannerView", ResultState.NoAd, null); }
		public void CloseBanner() { }
		public void Offer(string guid, Orientation orientation) { Answer("OnOffer", ResultState.NoAd, null); }
		public void Suspend() { m_suspended = true; }
		public void Resume() { m_suspended = false; }
		public void Close() { m_connected = false; }

		void Answer(string message, ResultState result, string actionId)
		{
			var json = new JsonData();
			json["result"] = (int)result;
			if (actionId != null) json["action_id"] = actionId;
			string arg = json.ToJson();
			NativeCallbacks.Later(() =>
			{
				GameObject handler = GameObject.Find("Noah");
				if (m_connected && !m_suspended && handler != null) handler.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			});
		}
	}

	/// <summary>Decodes JSON into Hashtable (objects), ArrayList (arrays), string, number, bool or null; null when it is not JSON.</summary>
	public static class NewJSON
	{
		public static object JsonDecode(string json)
		{
			try { return Convert(JsonMapper.ToObject(json)); }
			catch (Exception) { return null; }
		}

		static object Convert(JsonData d)
		{
			if (d == null) return null;
			if (d.IsObject)
			{
				var table = new Hashtable();
				foreach (string key in d.Keys) table[key] = Convert(d[key]);
				return table;
			}
			if (d.IsArray)
			{
				var list = new ArrayList();
				for (int i = 0; i < d.Count; i++) list.Add(Convert(d[i]));
				return list;
			}
			if (d.IsString) return (string)d;
			if (d.IsBoolean) return (bool)d;
			if (d.IsInt) return (int)d;
			if (d.IsLong) return (long)d;
			if (d.IsDouble) return (double)d;
			return null;
		}
	}
}
