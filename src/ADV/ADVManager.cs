/*
 * Runs a comma-separated scenario script frame by frame and owns the scene objects its commands
 * act on. Update moves through the load, wait, exec and end states. Load splits the scenario into
 * lines, and NextCommand reads lines from m_iNextExecLine onward. AnalysisCommand turns each
 * line's first field into a ScriptBase component on this GameObject and passes it the remaining
 * fields and the skip flag. A command that is still running stops reading until Update sees it end
 * and destroys it. Seek, JumpCommand and Choice move m_iNextExecLine so that reading continues
 * elsewhere.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace ADV{
	/// <summary>
	/// ADVシーンの処理用に追加する
	/// </summary>
	public class ADVManager : MonoBehaviour {
		//************************************************************
		// 定数／汎用クラス宣言
		//************************************************************
		/// <summary>ウィンドウスプライト名の接頭辞</summary>
		protected const string csWINDOW_SPRITE_PREFIX = "adv_serif_wid_";
	
		//************************************************************
		// ステート
		//************************************************************
		private enum EState{
			eLOAD,				// [ステート] ロード中
			eWAIT,				// [ステート] 次スクリプト待ち中
			eEXEC,				// [ステート] スクリプト実行中
			eEND,				// [ステート] 終了
		}

		//************************************************************
		// 変数宣言
		//************************************************************
		/// <summary>シナリオファイル</summary>
		public TextAsset m_sTestScenario;												// [SerializeField] シナリオファイル
		/// <summary>モノクロエフェクター</summary>
		public SepiaToneEffect m_sSepiaEffecter;										// [SerializeField] モノクロエフェクター
		/// <summary>前回の思い出表示</summary>
		public GameObject m_goRecollection;												// [SerializeField] 前回の思い出
																						//------------------ 情報表示関連 ---------------------//
		public UILabel m_sCaptionText;													// [SerializeField] キャプションテキスト
		public UILabel m_sTextField;													// [SerializeField] テキスト表示フィールド
		public UILabel m_sTextFieldShout;												// [SerializeField] 叫びテキスト表示フィールド
		/// <summary>
		/// Three character slots. SetCharacter fills the slot that already holds the character, or
		/// else the first inactive one, and SetTalk's position index selects both a slot and the
		/// matching entry of m_asTalkerMarkList.
		/// </summary>
		public Live2DChara[] m_sLocSprites = new Live2DChara[3];						// キャラクターの表示する座標
		public NamePlate m_sTalkerName;													// [SerializeField] しゃべってるキャラクター名
		public UILabel m_sLog;															// [SerializeField] ログ
		public SelectManager[] m_goSelectManager;										// [SerializeField] 選択肢用のボタンのオブジェクト
		public UISprite m_sNextMarker;													// [SerializeField] 次のメッセージを表示できるマーカー
		public UISprite m_sTalkWindow;													// [SerializeField] セリフ窓
		/// <summary>
		/// Indexed in the same order as csWINDOW_TALKER_SPRITE_SUFFIX and as the m_sLocSprites
		/// slots, so it needs at least as many entries as each of those arrays.
		/// </summary>
		public UISprite[] m_asTalkerMarkList;											// [SerializeField] しゃべってるキャラ
		/// <summary>
		/// Indexed by the integer value of EPosition in GetBasePosi; only localPosition is read.
		/// </summary>
		public Transform[] m_asModelBasePosition;										// [SerializeField] 元の位置
																						//-------------------  操作関連   ---------------------//
		public UIButton m_sSkipButton;													// [SerializeField] スキップボタン
		public UIButton m_sLogButton;													// [SerializeField] ログボタン
																						//-------------------  背景関連   ---------------------//
		public BGManager m_sBGManager;													// [SerializeField] 背景
		public ItemWindow m_sItemWindow;												// [SerializeField] アイテムウィンドウ
		public QuestStart m_sTitle;														// [SerializeField] タイトル表示
		public QuestEquipStart m_sEquipTile;											// [SerializeField] タイトル表示
																						//-------------------  アニメーション関連  -------------------//
		public AnimationController m_sLogInoutAnim;										// [SerializeField] ログインアウトアニメーション
		/// <summary>
		/// The single command in progress. NextCommand and Update destroy it once IsEnd turns true,
		/// so it is null whenever a new line is read.
		/// </summary>
		private ScriptBase m_sExecScript;												// 実行中スクリプトオブジェクト
		private string[] m_sScriptTextList;												// スクリプトテキスト
		/// <summary>
		/// Index into m_sScriptTextList of the next line to read. NextCommand advances it before
		/// running a line, so a Seek or JumpCommand issued by that line decides what comes next.
		/// </summary>
		private int m_iNextExecLine;													// 次回実行行番号
		/// <summary>
		/// When set, reaching the end of the script goes back to eLOAD and replays it instead of
		/// calling QuestManager.Next.
		/// </summary>
		public  bool  m_bDebugRepeat = true;											// デバッグ用シナリオのループ再生フラグ
		/// <summary>
		/// eLOAD is the enum's first member, so a new instance starts by loading on its first
		/// Update.
		/// </summary>
		private ADVManager.EState m_eState;												// ステート
		private string m_sScriptText = string.Empty;									// スクリプトテキスト
		/// <summary>
		/// Set by OnTap and consumed only in the eEXEC branch of Update while a command is running,
		/// so a tap made while no command runs stays pending until one does.
		/// </summary>
		private bool m_bOnTap;															// [リリース版ではいらない]
		/// <summary>
		/// Set by OnSkipButton and cleared at the end of every NextCommand call. One press
		/// therefore skips the running command and is passed to Init of each command read up to the
		/// next one that keeps running.
		/// </summary>
		private bool m_bSkip;															// スキップ中
		private int m_iTalkerID = -1;													// 今しゃべってるキャラのID
		/// <summary>
		/// Order matches the indices of m_asTalkerMarkList.
		/// </summary>
		protected readonly string[] csWINDOW_TALKER_SPRITE_SUFFIX = new string[]		// しゃべってるキャラのアニメーション名
															   { "M","L","R" };
		/// <summary>
		/// Window number as passed to ChangeTalkWindow, before the recollection offset is added.
		/// </summary>
		private int m_iTalkerWindow;													// カットイン用ウィンドウの番号
		/// <summary>
		/// Cache of instantiated models. GetModel looks entries up by character ID and is the only
		/// place that adds them.
		/// </summary>
		private List<Live2DCharaModel> m_vSpriteList = new List<Live2DCharaModel>();	// スプライト
		
		//************************************************************
		// パブリック関数
		//************************************************************
		/// <summary>
		/// アイテムウィンドウの取得
		/// </summary>
		public ItemWindow ItemWnd{
			get{ return m_sItemWindow;}
		}

		/// <summary>
		/// 背景の取得
		/// </summary>
		/// <returns>背景</returns>
		public BGManager GetBG(){
			return m_sBGManager;
		}

		/// <summary>
		/// クエストタイトル表示用タイトル
		/// </summary>
		/// <value>The title.</value>
		public QuestStart Title{
			get{ return m_sTitle;}
		}

		/// <summary>
		/// クエスト装備タイトル表示用タイトル
		/// </summary>
		/// <value>The title.</value>
		public QuestEquipStart EquipTitle{
			get{ return m_sEquipTile;}
		}

		/// <summary>
		/// ログボタンの取得
		/// </summary>
		/// <value>The log button.</value>
		public UIButton LogButton{
			get{ return m_sLogButton;}
		}

		/// <summary>
		/// 前回の思い出オブジェクト
		/// </summary>
		/// <value>The recollection object.</value>
		public GameObject RecollectionObject{
			get{ return m_goRecollection;}
		}

		/// <summary>
		/// 思い出再生中フラグをもらう
		/// </summary>
		/// <value><c>true</c> if this instance is recollection; otherwise, <c>false</c>.</value>
		public bool IsRecollection{
			// True while m_goRecollection is active in itself, whatever the state of its parents.
			get{ return m_goRecollection.activeSelf;}
		}

		/// <summary>
		/// 言葉窓を今の状態で更新する
		/// </summary>
		public void UpdateTalkWindow(){
			// Reapplies the stored window number, so the sprite follows a change in
			// IsRecollection.
			ChangeTalkWindow( m_iTalkerWindow );
		}

		/// <summary>
		/// 言葉窓のスプライトを変更
		/// </summary>
		public void ChangeTalkWindow( int wnd ){
			m_iTalkerWindow = wnd;
			// Recollection windows use the sprite three numbers higher. For example, window 1
			// while recollecting gives adv_serif_wid_4 and talker marks adv_serif_wid_4_M,
			// adv_serif_wid_4_L and adv_serif_wid_4_R.
			wnd += ( IsRecollection )? 3: 0;
			string spriteName = csWINDOW_SPRITE_PREFIX + wnd.ToString();
			m_sTalkWindow.spriteName = spriteName;
			for ( int i=0; i<csWINDOW_TALKER_SPRITE_SUFFIX.Length; ++i){
				m_asTalkerMarkList[i].spriteName = spriteName + "_" + csWINDOW_TALKER_SPRITE_SUFFIX[i];
			}
		}

		/// <summary>
		/// 選択肢ボタンを取得
		/// </summary>
		/// <returns>選択肢ボタン</returns>
		/// <param name="index">インデックス</param>
		public SelectManager Selection( int index )
		{
			return m_goSelectManager[index];
		}

		/// <summary>
		/// セピアエフェクター
		/// </summary>
		/// <value>The sepia effect.</value>
		public SepiaToneEffect SepiaEffect{
			get{ return m_sSepiaEffecter;}
		}

		/// <summary>
		/// 今しゃべってるキャラのインデックス
		/// </summary>
		/// <value>The talker I.</value>
		public int TalkerID{
			get{ return m_iTalkerID;}
		}

		/// <summary>
		/// スキップボタンが有効かどうかを取得／設定する
		/// </summary>
		/// <value><c>true</c> if enable skip button; otherwise, <c>false</c>.</value>
		public bool EnableSkipButton{
			get{ return m_sSkipButton.isEnabled;}
			set{ m_sSkipButton.isEnabled = value;}
		}

		/// <summary>
		/// キャラクターをIDから取得する
		/// </summary>
		/// <returns>キャラクター</returns>
		/// <param name="chID">character ID</param>
		public Live2DChara GetCharacter( int chID ){
			// Linear search over the slots. The first slot with a matching CharaID wins, and null
			// means the character is not placed.
			for ( int i=0; i<m_sLocSprites.Length; ++i){
				if ( chID == m_sLocSprites[ i ].CharaID ){
					return m_sLocSprites[ i ];
				}
			}
			return null;
		}

		/// <summary>
		/// キャラクタークラスを取得
		/// </summary>
		/// <returns>キャラクター</returns>
		/// <param name="index">インデックス</param>
		public Live2DChara GetCharacterFromIndex( int index ){
			return m_sLocSprites[index];
		}

		/// <summary>
		/// 立ち位置座標を取得
		/// </summary>
		/// <returns>立ち位置座標</returns>
		/// <param name="posType">立ち位置</param>
		public Vector3 GetBasePosi(EPosition posType){
			return m_asModelBasePosition[ (int)posType ].localPosition;
		}

		/// <summary>
		/// キャラを表示する（リバース型）
		/// </summary>
		/// <param name="chID">キャラID</param>
		/// <param name="emo">表情</param>
		/// <param name="posType">画面位置</param>
		/// <param name="pose">ポーズ</param>
		/// <param name="fadeTime">フェードする時間</param>
		public void SetCharacter( int chID, EEmotion emo, EPosition posType, EPose pose, float fadeTime )
		{
			// リバース型で配置するので
			Live2DCharaModel model = GetModel( chID, chID );
			Vector3 posi = GetBasePosi( posType );
			// GetModel above was given the character ID as the model ID. This overload reuses the
			// slot already showing this character, or else takes the first inactive slot. If every
			// slot is active with other characters, nothing is shown, though the model has already
			// been created and cached.
			Live2DChara exist = GetCharacter( chID );
			for ( int i=0; i<m_sLocSprites.Length; ++i){
				if ( ( null != exist && exist == m_sLocSprites[ i ] )
				||   ( null == exist && false == m_sLocSprites[ i ].IsActive ) ){
					m_sLocSprites[ i ].SetModel( model );
					m_sLocSprites[ i ].Fade( 1f, fadeTime );
					// Unlike the model-ID overload, this passes true as the second argument of
					// SetEmotion.
					m_sLocSprites[ i ].SetEmotion( emo, true );
					m_sLocSprites[ i ].SetPosition( posi );
					m_sLocSprites[ i ].SetColor( m_sBGManager.CurrentColor, m_sBGManager.TimeZone );
					break;
				}
			}
		}

		/// <summary>
		/// キャラを表示する（モデルID指定型）
		/// </summary>
		/// <param name="chID">キャラID</param>
		/// <param name="modelID">モデルのID</param>
		/// <param name="emo">表情</param>
		/// <param name="posType">画面位置</param>
		/// <param name="pose">ポーズ</param>
		/// <param name="fadeTime">フェードする時間</param>
		public void SetCharacter( int chID, int modelID, EEmotion emo, EPosition posType, EPose pose , float fadeTime)
		{
			// モデルIDで配置するので
			Live2DCharaModel model = GetModel( chID, modelID );
			Vector3 posi = GetBasePosi( posType );
			// Same slot choice as the overload above. The model comes from modelID, but GetModel
			// returns any model already cached for chID instead.
			Live2DChara exist = GetCharacter( chID );
			for ( int i=0; i<m_sLocSprites.Length; ++i){
				if ( ( null != exist && exist == m_sLocSprites[ i ] )
				||   ( null == exist && false == m_sLocSprites[ i ].IsActive ) ){
					m_sLocSprites[ i ].SetModel( model );
					m_sLocSprites[ i ].Fade( 1f, fadeTime );
					m_sLocSprites[ i ].SetEmotion( emo );
					m_sLocSprites[ i ].SetPosition( posi );
					m_sLocSprites[ i ].SetColor( m_sBGManager.CurrentColor, m_sBGManager.TimeZone );
					break;
				}		
			}
		}

		/// <summary>
		/// キャラをフェードアウト＆削除で非表示にする
		/// </summary>
		/// <param name="chID">キャラクターID</param>
		/// <param name="fadeTime">フェード速度</param>
		public void DelCharacter( int chID, float fadeTime ){
			for ( int i=0; i<m_sLocSprites.Length; ++i){
				if ( chID == m_sLocSprites[ i ].CharaID ){
					// Only the first slot with this CharaID fades to zero; nothing happens when no
					// slot matches.
					m_sLocSprites[ i ].Fade( 0f, fadeTime );
					break;
				}
			}
		}

		/// <summary>
		/// 対象をアニメ終わったしゃべっている
		/// </summary>
		/// <param name="pos">表示箇所</param>
		public void SetTalk( int pos ){
			// The marker at index pos is shown and all others are hidden. TalkerID becomes pos, or
			// stays -1 when pos is outside the slot range; for example, -1 hides every marker.
			m_iTalkerID = -1;
			for ( int i=0; i<m_sLocSprites.Length; ++i){
				if ( i == pos ){
					m_iTalkerID = i;
					m_asTalkerMarkList[ i ].gameObject.SetActive( true );
				} else {
					m_asTalkerMarkList[ i ].gameObject.SetActive( false );
				}
			}
		}

		/// <summary>
		/// 指定してあるポジションに移動させる
		/// </summary>
		/// <param name="pos">移動位置</param>
		public void Seek( int pos ){
			// Takes effect at the next read in NextCommand, because the current line has already
			// been consumed.
			m_iNextExecLine = pos;
		}

		/// <summary>
		/// その指定行に移動する
		/// </summary>
		/// <returns><c>true</c>, if command was jumped, <c>false</c> otherwise.</returns>
		/// <param name="find">Find.</param>
		public bool JumpCommand( string find ){
			// Searches forward only, from the next unread line, for the first line whose first
			// comma field equals find. On a hit, reading resumes after that line; on a miss, the
			// position is unchanged and false is returned.
			for ( int i = m_iNextExecLine; i < m_sScriptTextList.Length; ++ i ){
				string[] words = m_sScriptTextList[ i ].Split(',');
				string cmd = words[ 0 ];
				if ( find == cmd ){
					m_iNextExecLine = i = i + 1;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 选项
		/// </summary>
		/// <returns><c>true</c>, if command was jumped, <c>false</c> otherwise.</returns>
		/// <param name="choiceNo">Choice no.</param>
		public bool Choice(int choiceNo){ 
			// Builds the label name; for example, choice 2 looks for the next sel_2 line.
			string spriteName = "sel_"+choiceNo;
			return JumpCommand(spriteName);
		}

		/// <summary>
		/// 画面を触った時に
		/// </summary>
		public void OnTap(){
			m_bOnTap = true;
		}
		
		//************************************************************
		// プライベート関数
		//************************************************************
		/// <summary>
		/// 初回起動処理
		/// </summary>
		private void Start()
		{
			Debug.Log("シナリオ開始");
			// Hides the dialogue UI until commands show it.
			m_sNextMarker.gameObject.SetActive( false );
			m_sTalkWindow.gameObject.SetActive( false );
			m_sTalkWindow.gameObject.SetActive( false );
			for ( int i = 0; i < m_asTalkerMarkList.Length; ++i ){
				m_asTalkerMarkList[i].gameObject.SetActive( false );				// 話し手の赤いマーク
			}
			m_sTalkerName.gameObject.SetActive( false );
			TweenPosition op = base.gameObject.AddComponent<TweenPosition>();
			op.to = new Vector3( 100f, 100f, 0f );
			op.from = base.transform.localPosition;
			op.duration = 0.1f;
			op.PlayForward();
			m_sLogInoutAnim.SetOutAnimEnd();
			Sound_Manager.SE.LoadAdvSE();	// ADV内で使うSEを事前にロードしておく
		}

		/// <summary>
		/// ヤングのモデルに置き換える
		/// </summary>
		/// <returns>The chara I.</returns>
		/// <param name="chID">character I.</param>
		private int ReplaceCharaID( int chID ) {
			// Maps an ID to the entry at the same index of youngIDs, for example 9328 to 9028. IDs
			// not found in baseIDs are returned unchanged.
			int[] baseIDs = new int[]{
				9328,		// 杏
				9329,		// ミーリー
				9330,		// ユキ
				9331,		// メイド
				9334,		// クーデレ
			};
			int[] youngIDs = new int[]{
				9028,		// 杏
				9029,		// ミーリー
				9030,		// ユキ
				9033,		// メイド
				9034,		// クーデレ
			};
			for ( int i = 0; i < baseIDs.Length; ++i ) {
				if ( baseIDs[ i ] == chID ) {
					chID = youngIDs[ i ];
					break;
				}
			}
			return chID;
		}

		/// <summary>
		/// Gets the model.
		/// </summary>
		/// <returns>The model.</returns>
		/// <param name="chID">character ID</param>
		/// <param name="modelID">model ID</param>
		private Live2DCharaModel GetModel( int chID, int modelID ){
			// 置き換えい
			modelID = ReplaceCharaID( modelID );
			// The cache is keyed by character ID alone, so a character keeps its first model even
			// if a later call names another modelID.
			foreach( Live2DCharaModel model in m_vSpriteList ){
				if ( model.CharaID == chID ){
					return model;
				}
			}
			// Asset names use the ID padded to four digits, so model 12 loads live2D_Model_0012. A
			// missing bundle or a null first entry falls back to a fixed model from Resources.
			UnityEngine.Object[] objs = AssetBundleManager.Get( "adv/model/live2D_Model_" + modelID.ToString("D4") );
			UnityEngine.Object o = null;
			if ( objs!=null ){
				o = objs[0];
			}
			if ( null == o ){
				Debug.LogWarning("モデルが見つからなかった");
				o = Resources.Load( "AssetBundle/adv/model/live2D_Model_"+(9031).ToString("D4") );
			}
			GameObject inst = Instantiate( o ) as GameObject;
			Live2DCharaModel data = inst.GetComponent<Live2DCharaModel>();
			// ポーズは今のところないのであまり気にしない
			data.Init( chID, EEmotion.eDEFAULT, EPose.eDEFAULT, false );
			// リストに追加
			m_vSpriteList.Add( data );
			return data;
		}

		/// <summary>
		/// シナリオファイルをロードする
		/// </summary>
		/// <returns><c>true</c>, if load was scenarioed, <c>false</c> otherwise.</returns>
		private bool Load(){
			m_iNextExecLine = 0;
			// An assigned m_sTestScenario takes priority over the quest content. With neither,
			// Load returns false and Update goes to eEND.
			if ( null != m_sTestScenario ){
				m_sScriptText = m_sTestScenario.text;							// デバッグ用
			} else if ( QuestManager.IsProgress == true ){
				m_sScriptText = QuestManager.Current.sContent;					// 本番
			} else {
				return false;
			}
			// Trim drops leading and trailing whitespace, so a final line break adds no empty last
			// line. Lines must be separated by CRLF; a bare LF is not split and stays inside one
			// line.
			m_sScriptText = m_sScriptText.Trim();																	// 改行削除
			m_sScriptTextList = m_sScriptText.Split( new string[]{ "\r\n" }, StringSplitOptions.None );				// 一行ずつ
			return true;
		}

		/// <summary>
		/// 次のコマンドを実行する
		/// </summary>
		private void NextCommand()
		{
			// Runs lines until one leaves a command still running. Commands that end inside their
			// Init are destroyed at once, and reading continues in the same frame.
			while ( m_iNextExecLine < m_sScriptTextList.Length ){
				int execCmdLine = m_iNextExecLine;
				// Advanced before AnalysisCommand so that a Seek or JumpCommand issued during the
				// command's Init is not overwritten.
				m_iNextExecLine ++;
				AnalysisCommand( m_sScriptTextList[ execCmdLine ] );
				if ( null != m_sExecScript && false == m_sExecScript.IsEnd ){
					break;
				} else if ( null != m_sExecScript ){
					Destroy( m_sExecScript );
					m_sExecScript = null;
				}
			}		
			m_bSkip = false;
			// The scenario ends once its last command has ended too.
			if ( m_iNextExecLine >= m_sScriptTextList.Length && null == m_sExecScript ){
				// Releases the ADV voice and SE data and stops any playing SE, both before a
				// replay and before the quest moves on.
				m_eState = EState.eEND;
				// VOが残ってたら消しておく
				Sound_Manager.VO.ReleaseAdvVo();
				Sound_Manager.SE.ReleaseAdvSE();	// ステート変更の際にSEの解放も行う
				// SEが再生されていたら停止しておく
				Sound_Manager.SE.Stop();
				if ( m_bDebugRepeat ){
					m_eState = EState.eLOAD;
				} else {
					Sound_Manager.VO.ReleaseAdvVo();
					QuestManager.Next();
				}
			}
		}

		/// <summary>
		/// コマンド分析
		/// </summary>
		/// <returns><c>true</c>, if command was analysised, <c>false</c> otherwise.</returns>
		/// <param name="scr">Scr.</param>
		private bool AnalysisCommand( string scr )
		{
			// Fields are split on every comma, so a parameter cannot contain a comma. The first
			// field selects the command and the rest become Init parameters.
			string[] words = scr.Split(',');
			string name = words[ 0 ];
			Debug.Log("コマンド : " + scr);
			// Each case adds a new ScriptBase subclass component to this GameObject. When called
			// from NextCommand, m_sExecScript is null on entry, so endsel, endif and unknown names
			// leave it null and reading simply continues.
			switch( name ){
			case "title":
				m_sExecScript = base.gameObject.AddComponent<ScriptTitle>();
				break;
			case "hilight":
				m_sExecScript = base.gameObject.AddComponent<ScriptHilight>();
				break;
			case "wait":
				m_sExecScript = base.gameObject.AddComponent<ScriptWait>();
				break;
			case "wnd":
				m_sExecScript = base.gameObject.AddComponent<ScriptWindow>();
				break;
			case "ch":
				m_sExecScript = base.gameObject.AddComponent<ScriptDispChara>();
				break;
			case "chr":																// リバースで描画
				m_sExecScript = base.gameObject.AddComponent<ScriptDispCharaReverse>();
				break;
			case "ch2":
				m_sExecScript = base.gameObject.AddComponent<ScriptDispMultiChara>();
				break;
			case "chr2":															// リバースで描画
				m_sExecScript = base.gameObject.AddComponent<ScriptDispMultiCharaReverse>();
				break;
			case "talk":
				m_sExecScript = base.gameObject.AddComponent<ScriptTalk>();
				break;
			case "talk_s":
				m_sExecScript = base.gameObject.AddComponent<ScriptTalk_Shake>();
				break;
			case "shout":
				m_sExecScript = base.gameObject.AddComponent<ScriptShout>();
				break;
			case "shout_s":
				m_sExecScript = base.gameObject.AddComponent<ScriptShout_Shake>();
				break;
			// The s_ variants build the same command as their plain names and turn off waiting
			// through SetMouse. The cast requires each of these classes to derive from ScriptTalk;
			// otherwise it throws at run time.
			case "s_talk":
				m_sExecScript = base.gameObject.AddComponent<ScriptTalk>();
				((ScriptTalk)m_sExecScript).SetMouse( false );						// メッセージ送り待ちしない
				break;
			case "s_talk_s":
				m_sExecScript = base.gameObject.AddComponent<ScriptTalk_Shake>();
				((ScriptTalk)m_sExecScript).SetMouse( false );						// メッセージ送り待ちしない
				break;
			case "s_shout":
				m_sExecScript = base.gameObject.AddComponent<ScriptShout>();
				((ScriptTalk)m_sExecScript).SetMouse( false );						// メッセージ送り待ちしない
				break;
			case "s_shout_s":
				m_sExecScript = base.gameObject.AddComponent<ScriptShout_Shake>();
				((ScriptTalk)m_sExecScript).SetMouse( false );						// メッセージ送り待ちしない
				break;
			case "cd":
				m_sExecScript = base.gameObject.AddComponent<ScriptDelChara>();
				break;
			case "fade":
				m_sExecScript = base.gameObject.AddComponent<ScriptFade>();
				break;
			case "wnd_inout":
				m_sExecScript = base.gameObject.AddComponent<ScriptWindowInout>();
				break;
			case "bgm":
				m_sExecScript = base.gameObject.AddComponent<ScriptBGM>();
				break;
			case "bg":
				m_sExecScript = base.gameObject.AddComponent<ScriptBG>();
				break;
			case "shake":
				m_sExecScript = base.gameObject.AddComponent<ScriptShake>();
				break;
			case "ch_sw":
				m_sExecScript = base.gameObject.AddComponent<ScriptSwing>();
				break;
			case "se":
				m_sExecScript = base.gameObject.AddComponent<ScriptSE>();
				break;
			case "sel":
				m_sExecScript = base.gameObject.AddComponent<ScriptSelect>();
				break;
			// sel_1 to sel_3 are the labels that Choice jumps past. Reaching one by plain reading
			// runs ScriptSelectEnd.
			case "sel_1":															// 1番目の選択肢
				m_sExecScript = base.gameObject.AddComponent<ScriptSelectEnd>();
				break;
			case "sel_2":															// 2番目の選択肢
				m_sExecScript = base.gameObject.AddComponent<ScriptSelectEnd>();
				break;
			case "sel_3":															// 3番目の選択肢
				m_sExecScript = base.gameObject.AddComponent<ScriptSelectEnd>();
				break;
			// A marker only; it creates no command.
			case "endsel":
				break;
			case "vo":
				m_sExecScript = base.gameObject.AddComponent<ScriptVO>();
				break;
			case "sepia":
				m_sExecScript = base.gameObject.AddComponent<ScriptSepia>();
				break;
			case "flash":
				m_sExecScript = base.gameObject.AddComponent<ScriptFlash>();
				break;
			case "if_place":
				m_sExecScript = base.gameObject.AddComponent<ScriptIf_Place>();
				break;
			case "if_party":
				m_sExecScript = base.gameObject.AddComponent<ScriptIf_Party>();
				break;
			case "if_quest":
				m_sExecScript = base.gameObject.AddComponent<ScriptIf_Quest>();
				break;
			// Reaching else ends the branch taken: play jumps to its endif. endif only marks the place.
			case "else":
				m_sExecScript = base.gameObject.AddComponent<ScriptEndif>();
				break;
			case "endif":
				break;

			case "eff":
				m_sExecScript = base.gameObject.AddComponent<ScriptEffect>();
				break;
			case "eff_stop":
				m_sExecScript = base.gameObject.AddComponent<ScriptEffectStop>();
				break;

			case "cap":
				m_sExecScript = base.gameObject.AddComponent<ScriptCaption>();
				break;
			case "ch_shake":
				m_sExecScript = base.gameObject.AddComponent<ScriptMoveChara_Shake>();
				break;
			case "ch_mv":
				m_sExecScript = base.gameObject.AddComponent<ScriptMoveChara>();
				break;
			case "ch_jump":
				m_sExecScript = base.gameObject.AddComponent<ScriptJumpChara>();
				break;

			case "fav":
				m_sExecScript = base.gameObject.AddComponent<ScriptFav>();
				break;
			case "item_wnd":
				m_sExecScript = base.gameObject.AddComponent<ScriptItemWindow>();
				break;
			case "name":
				m_sExecScript = base.gameObject.AddComponent<ScriptNameEntry>();
				break;
			// An unknown name only logs a warning; the line is otherwise ignored.
			default:
				Debug.LogWarning( ELogType.eADV, "知らないコマンド : " + name );
				break;
			}

			if ( null != m_sExecScript ){
				// For the line talk,a,b, param is {a, b}; a line without commas gives an empty
				// array.
				string[] param = new string[ words.Length - 1 ];
				for ( int i=0; i<param.Length; ++i ){
					param[ i ] = words[ i + 1 ];
				}
				m_sExecScript.Init( param, m_bSkip );
				Debug.Log( m_sExecScript.ToString() );
			}
			// Always true, whatever the command name.
			return true;
		}

		/// <summary>
		/// 更新
		/// </summary>
		private void Update()
		{
			switch( m_eState ){
			// ロード中
			case EState.eLOAD:
				if ( true == Load() ){
					m_eState = EState.eWAIT;
				} else {
					m_eState = EState.eEND;
				}
				break;
			// 待機中
			case EState.eWAIT:
				// Reading waits while a scene change or screen fade is in progress.
				if ( false == SceneChanger.IsExec 
				&&   false == FadeController.IsExec )
				{
					NextCommand();								
					// NextCommand may already have ended the scenario, and that state must not be
					// overwritten.
					if ( m_eState != EState.eEND ){
						m_eState = EState.eEXEC;
					}
				}
				break;
			// 実行中
			case EState.eEXEC:
				// A finished command is destroyed before reading resumes, which keeps
				// m_sExecScript null on entry to AnalysisCommand.
				if ( null == m_sExecScript || true == m_sExecScript.IsEnd ) {
					if ( null != m_sExecScript ){
						Destroy( m_sExecScript );
						m_sExecScript = null;
					}
					NextCommand();	
				} else {
					if ( m_bOnTap == true ){
						// A tap is delivered once as BlockDisp and then cleared.
						m_sExecScript.BlockDisp();
						m_bOnTap = false;
					}
					if ( m_bSkip == true ){								// スキップ中
						// Skip is called every frame until the command ends.
						m_sExecScript.Skip();
					}
				}
				break;
			// 終了時
			case EState.eEND:
				break;
			}
		}

		/// <summary>
		/// スキップボタン押下
		/// </summary>
		public void OnSkipButton(){
			m_bSkip = true;															// スキップ開始
		}

		/// <summary>
		/// ログボタン押下
		/// </summary>
		public void OnLogButton(){
			// FindObjectsOfType returns only active objects. Broadcasting from each root reaches
			// the root and its children, and DontRequireReceiver lets objects without
			// SwitchDispLog pass silently.
			var	objs = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));

			foreach(var item in objs){
				// The bool conversion is Unity's object check and skips destroyed objects. Only
				// roots are used, so no object receives the message twice through a parent.
				if((bool)item && item.transform.parent == null)
				{
					item.gameObject.BroadcastMessage("SwitchDispLog",true,SendMessageOptions.DontRequireReceiver);
				}
			}
			Sound_Manager.SE.PlaySE(ESEMenuKind.eMENU_OPEN);
		}

		/// <summary>
		/// ログが見えなくなった
		/// </summary>
		public void OnLogBackButton(){
			// The same broadcast as OnLogButton, but with false and followed by the close sound.
			var	objs = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
			
			foreach(var item in objs){
				if((bool)item && item.transform.parent == null)
				{
					item.gameObject.BroadcastMessage("SwitchDispLog",false,SendMessageOptions.DontRequireReceiver);
				}
			}
			Sound_Manager.SE.PlaySE(ESEMenuKind.eMENU_CLOSE);
		}

		/// <summary>
		/// 背景カラーを変更する（モデルの色も変更する）
		/// </summary>
		public void ModifyBGColor(){
			// Inactive slots are left alone, so they must get the colour when they are set up
			// again, as SetCharacter does.
			for ( int i = 0; i < m_sLocSprites.Length; ++i ){
				if ( m_sLocSprites[ i ].IsActive ){
					m_sLocSprites[ i ].SetColor( m_sBGManager.CurrentColor, m_sBGManager.TimeZone );
				}
			}
		}

		/// <summary>
		/// シナリオから出る
		/// </summary>
		public void ExitScenario(){
			// With eEND, Update does nothing further while the previous scene is requested.
			m_eState = EState.eEND;
			SceneChanger.Request( QuestManager.PrevScene );
		}

		/// <summary>
		/// 破壊時
		/// </summary>
		private void OnDestroy(){
		}
	}
}
