using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ap is a recovery percentage.
/// </summary>
public class FriendStatus {
	public FriendStatus() {

	}


	/// <summary>
	/// AP：回復量％
	/// </summary>
	public int ap { set; get; }

	/// <summary>
	/// 最終ログイン日時
	/// </summary>
	public string last_login { set; get; }
};

/// <summary>
/// Shared shape for friends, requests, received requests and candidates. correlation uses the same
/// values as in the helper candidate sort.
/// </summary>
public class FriendUserInfo {
	public FriendUserInfo() {

	}


	/// <summary>
	/// プレイヤーID
	/// </summary>
	public int id { set; get; }

	/// <summary>
	/// プレイヤー名
	/// </summary>
	public string name { set; get; }

	/// <summary>
	/// プレイヤーレベル
	/// </summary>
	public int rank { set; get; }

	/// <summary>
	/// フレンド相関
	/// </summary>
	public int correlation { set; get; }

	public FriendStatus status { set; get; }

	public MainUnit chara { set; get; }

	public ContainerInfo container { set; get; }
};

/// <summary>
/// count is sent separately from list, so it is not derived from list.Count here.
/// </summary>
public class FriendRequestInfo {
	public FriendRequestInfo() {

	}


	public int count { set; get; }
	public List<FriendUserInfo> list { set; get; }
};

public class FriendInfo {
	public FriendInfo() {

	}


	/// <summary>
	/// フレンド可能数
	/// </summary>
	public int limit { set; get; }

	/// <summary>
	/// フレンド＆共有キャラ情報
	/// </summary>
	public List<FriendUserInfo> list { set; get; }

	/// <summary>
	/// フレンド申請情報
	/// </summary>
	public FriendRequestInfo request { set; get; }

	/// <summary>
	/// フレンド候補情報
	/// </summary>
	public List<FriendUserInfo> candidate { set; get; }

	/// <summary>
	/// フレンド申請受付情報
	/// </summary>
	public FriendRequestInfo recieve { set; get; }
};
