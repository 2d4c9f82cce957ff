public class AssistUser {
	public AssistUser() {

	}


	/// <summary>
	/// ユーザーのID
	/// </summary>
	public int id { set; get; }

	/// <summary>
	/// プレイヤー名
	/// </summary>
	public string name { set; get; }

	/// <summary>
	/// プレイヤーのレベル
	/// </summary>
	public int rank { set; get; }

	/// <summary>
	/// ユーザーの最終アクセス.(yyyy-mm-dd hh:mm:ss 形式)
	/// </summary>
	public string last_access { set; get; }
};


/// <summary>
/// One helper candidate entry from the server. type and correlation decide the sort order in
/// Compare.
/// </summary>
public class AssistCandidateUserInfo {
	public AssistCandidateUserInfo() {

	}


	/// <summary>
	/// 補助キャラ候補情報
	///	1：フレンド枠
	///	2：ギルド枠
	///	3：結束枠
	/// </summary>
	public int type { set; get; }

	public enum EType { eFRIEND = 1, eGUILD = 2, eBIND = 3 }

	/// <summary>
	/// フレンド相関
	/// </summary>
	public int correlation { set; get; }

	public AssistUser user { set; get; }

	public MainUnit chara { set; get; }

	/// <summary>
	/// 一時結束状態
	///	0：一時結束不可
	///	1：一時結束可能
	/// </summary>
	public int bind_status { set; get; }

	public ContainerInfo container { set; get; }


	/// <summary>
	/// プレイヤーのソート
	/// type（結束）＞　correlation（フレンド）＞　last_access
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	/// <returns></returns>
	public static int Compare( AssistCandidateUserInfo a, AssistCandidateUserInfo b ) {
		EFriendState aState = (EFriendState)a.correlation;
		EFriendState bState = (EFriendState)b.correlation;

		//Aが結束キャラ
		if ( a.type == (int)EType.eBIND && b.type != (int)EType.eBIND ) {
			return -1;
		}

		//Bが結束キャラ
		if ( a.type != (int)EType.eBIND && b.type == (int)EType.eBIND ) {
			return 1;
		}

		//Aがフレンド
		if ( aState == EFriendState.eFRIEND && bState != EFriendState.eFRIEND ) {
			return -1;
		}

		//Bがフレンド
		if ( aState != EFriendState.eFRIEND && bState == EFriendState.eFRIEND ) {
			return 1;
		}

		// An empty access time becomes DateTime.MinValue, so those entries sort after every dated
		// entry.
		System.DateTime aDate = new System.DateTime();
		System.DateTime bDate = new System.DateTime();

		if ( !string.IsNullOrEmpty( a.user.last_access ) ) {
			aDate = System.DateTime.Parse( a.user.last_access );
		}
		if ( !string.IsNullOrEmpty( b.user.last_access ) ) {
			bDate = System.DateTime.Parse( b.user.last_access );
		}

		if ( aDate == bDate ) {
			return 0;
		}

		// Descending: the later access comes first.
		return ( aDate < bDate ) ? 1 : -1;
	}
};

public class AssistLastUser {
	public AssistLastUser() {

	}


	/// <summary>
	/// ユーザーのID
	/// </summary>
	public int id { set; get; }

	/// <summary>
	/// プレイヤー名
	/// </summary>
	public string name { set; get; }
};

public class AssistHistoryInfo {
	public AssistHistoryInfo() {

	}


	/// <summary>
	/// 獲得ダイヤ履歴の起算日
	/// </summary>
	public string from_date { set; get; }

	/// <summary>
	/// ダイヤ獲得対象フレンド数
	/// </summary>
	public int assist_count { set; get; }

	/// <summary>
	/// ダイヤ獲得量
	/// </summary>
	public int dcoin_count { set; get; }

	/// <summary>
	/// 前回プレイヤー
	/// </summary>
	public AssistLastUser last { set; get; }
};

public class AssistItem {
	public AssistItem() {

	}


	/// <summary>
	/// 結束力のアイテムCN
	/// </summary>
	public int item { set; get; }
};

public class AssistStatus {
	public AssistStatus() {

	}


	/// <summary>
	/// 結束力のアイテムCN情報
	/// </summary>
	public AssistItem bind { set; get; }
};

public class AssistReward {
	public AssistReward() {

	}

	/// <summary>
	/// 補助報酬タイプ
	/// </summary>
	public int type { set; get; }

	/// <summary>
	/// 補助報酬CN
	/// </summary>
	public int cn { set; get; }

	/// <summary>
	/// 補助報酬数
	/// </summary>
	public int count { set; get; }
};

public class AssistInfo {
	public AssistInfo() {

	}


	/// <summary>
	/// 補助キャラ候補情報
	/// </summary>
	public System.Collections.Generic.List<AssistCandidateUserInfo> candidate { set; get; }

	/// <summary>
	/// 獲得ダイヤ履歴情報
	/// </summary>
	public AssistHistoryInfo history { set; get; }

	/// <summary>
	/// 補助時の状態・能力
	/// </summary>
	public AssistStatus status { set; get; }

	/// <summary>
	/// 補助に対する補填報酬情報
	/// </summary>
	public AssistReward[] reward { set; get; }


	/// <summary>
	/// True only when there is history with at least one counted helper.
	/// </summary>
	public bool IsHistory() {
		if ( history == null ) {
			return false;
		}

		return ( 0 < history.assist_count );
	}


	/// <summary>
	/// Returns the first candidate whose user id matches, or null. candidate must be non-null.
	/// </summary>
	public AssistCandidateUserInfo Find( int userID ) {
		for ( int i = 0; i < candidate.Count; i++ ) {
			if ( userID == candidate[ i ].user.id ) {
				return candidate[ i ];
			}
		}

		return null;
	}
};
