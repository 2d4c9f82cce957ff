/*
 * Shows one line of dialogue with a typewriter effect. Init reads the command's params, expands
 * the name and line-break tags, clears the labels, brings in the name plate, log and window, and
 * highlights the speaking character. Update then runs by state: eBLINGIN waits for the window
 * animation, and ePROGRESS appends characters at rates set by GetWaitTime while IsOpenMouse moves
 * the talker's mouth. When the last character is shown, the state becomes eWAIT and WriteLog
 * copies the line to the log. A first BlockDisp reveals the rest of the text, and a BlockDisp in
 * eWAIT ends the command with a select sound.
 */
using UnityEngine;

//****************************************
// 会話
//****************************************
namespace ADV
{
	public class ScriptTalk : ScriptBase
	{
		public string m_sTalkerName = null;
		public string m_sOriginalScript	= null;
		public string m_sScriptText	= null;

		public int m_iTextCount = 0;
		public int m_iTalkerID = 0;

		public int m_iWindowDir = 0;
		public int m_iNamePlateType = 0;

		private float m_fTextWait = 0.0f;
		private float m_fTextWaitSpan = 0.05f;
		private float m_fPuncTime = 0.2f;
		private float m_fCommaTime = 0.5f;

		private bool m_bBlockDisp = false;

		protected EState		m_eState = EState.eWAIT;
		protected AnimationController	m_sWindowAnim = null;
		protected AnimationController	m_sLogAnim = null;
		
		protected bool	m_bWrite = false;
		protected Live2DChara	m_sTalker = null;
		protected bool m_bOpenMouse = true;

		public void SetMouse(bool open)
		{
			m_bOpenMouse = open;
		}


		/// <summary>
		/// 初期設定
		/// </summary>
		/// <param name="param"></param>
		/// <param name="skip"></param>
		public override void Init( string[] param , bool skip )
		{
			// A missing position gives -1, which matters to the name-plate check below.
			m_iWindowDir = GetInt( param , (int)EParam.ePOS , -1 );

			m_sTalkerName		= GetParam( param , (int)EParam.eNAME , string.Empty );
			m_sOriginalScript	= GetParam( param , (int)EParam.eCONTENT ,  string.Empty );
			m_iNamePlateType = GetInt( param , (int)EParam.ePLATETYPE , 0 );
			m_iTextCount		= 0;
			m_bBlockDisp		= false;

			//表示速度
			m_fTextWaitSpan		= GetFloat( param , (int)EParam.eSPEED , m_fTextWaitSpan);

			//朗読キャラクター
			m_iTalkerID = GetInt( param, 5, -1 );
	
			// Trim runs after alias expansion, so a <br> at the very start or end is dropped,
			// because it has already become \r\n.
			m_sScriptText		= AnalysisAlias( m_sOriginalScript );

			m_sScriptText = m_sScriptText.Trim();
			
			//次コマンド矢印を非表示
			Manager.m_sNextMarker.gameObject.SetActive( false );
			
			//会話窓とログの文字初期化			
			Manager.m_sTextField.text = string.Empty;
			// The shout label is cleared as well, so text from an earlier command does not stay in
			// either label.
			Manager.m_sTextFieldShout.text = string.Empty;

			Manager.m_sTalkerName.Set( m_sTalkerName , ( ENamePlateType )m_iNamePlateType );
			
			//状態設定
			m_eState	= EState.ePROGRESS;
					
			//会話窓とログのアニメーションを取得
			m_sWindowAnim = Manager.m_sTalkWindow.GetComponent<AnimationController>();
			m_sLogAnim = Manager.m_sLogInoutAnim;

			// The plate slides in when the window position differs from the manager's current
			// TalkerID (for example 1 before and 0 now), or when the position is negative and the
			// plate is not already in.
			if( ( Manager.TalkerID != m_iWindowDir ) || ( m_iWindowDir < 0 && !Manager.m_sTalkerName.IsIn ) )
			{
				Manager.m_sTalkerName.In();

			}

			//ログを出しておく
			if(!m_sLogAnim.IsInAnimationEnd())
			{
				m_sLogAnim.PlayInAnimation();
			}
			
			// This must run before the window check, because both mouth calls below depend on
			// m_sTalker, which SetTalker assigns.
			SetTalker();

			//会話ウィンドウのアニメが終わっていなければ表示する
			if( !m_sWindowAnim.IsInAnimationEnd() )
			{
				m_sWindowAnim.PlayInAnimation();
				// The mouth is not opened here; UdpateWindow opens it once the in animation ends.
				m_eState		= EState.eBLINGIN ;
			}
			else if( null != m_sTalker )
			{
				m_sTalker.SetTalk( true &&  m_bOpenMouse );
			}
			
			//スキップ指定の場合はアニメーションを全て終了させる
			if( skip )
			{
				// A skip completes every animation and the full text at once, and calls base.End
				// directly, so the select sound in the overridden End does not play.
				Manager.m_sTalkerName.AnimEnd();
				m_sWindowAnim.AnimationEnd();
				m_sLogAnim.AnimationEnd();
				GetTextField().text = m_sScriptText;
				WriteLog();
				base.End();
			}
		}
		
		/// <summary>
		/// 喋らせるキャラクターを口パクさせる
		/// </summary>
		private void SetTalker()
		{
			// Three character slots are checked: the one whose CharaID matches m_iTalkerID is
			// highlighted and every other occupied slot is dimmed. With the default ID of -1, no
			// slot matches and m_sTalker is not assigned here.
			for( int i = 0 ;  i < 3 ; i ++ )
			{
				Live2DChara cChara = Manager.GetCharacterFromIndex( i );
				
				if( null == cChara )
				{
					continue;
				}
				
				if( cChara.CharaID == m_iTalkerID )
				{
					cChara.SetHighlight(true);
					m_sTalker = cChara;
				}
				else
				{
					cChara.SetHighlight(false);
				}
			}
			
			Manager.SetTalk( m_iWindowDir );

		}
		
		/// <summary>
		/// 主人公の名前を反映
		/// </summary>
		/// <param name="scr"></param>
		/// <returns></returns>
		private string AnalysisAlias( string scr )
		{	
			//主人公の名前を反映
			scr = scr.Replace( "[px]" , GameStateManager.User.name );

			//改行コードに置き換える
			scr = scr.Replace("<br>", "\r\n");
			// For example, "Hi [px]<br>OK" becomes "Hi " + the player's name + "\r\nOK".
			return scr;
		}

			
		/// <summary>
		/// Update
		/// </summary>
		protected override void Update()
		{
			// ログ表示中
			if( true == IsOpenLog )
			{
				// While the log is open, no state advances and no deltaTime is subtracted, so
				// typing resumes where it stopped.
				return ;
			}


			switch( m_eState )
			{
				case EState.eWAIT:
					break;
				case EState.eBLINGIN :	UdpateWindow();	break;
				case EState.ePROGRESS :	UpdateText();		break;
			}
		}
		


		
		/// <summary>
		/// 会話窓のアニメーション
		/// </summary>
		protected void UdpateWindow()
		{
			//アニメーションが終了したら文章処理へ
			if( m_sWindowAnim.IsAnimationEnd() )
			{
				m_eState = EState.ePROGRESS;
				if( null != m_sTalker )
				{
					m_sTalker.SetTalk( true &&  m_bOpenMouse );
				}}
		}
		
		/// <summary>
		/// 喋るテキスト文を作る
		/// </summary>
		protected void UpdateText()
		{
			// Each pass subtracts this frame's deltaTime again, so a wait that was just set is
			// reduced once in the same frame. At 60 fps a 0.05 s wait drops to about 0.033 before
			// the loop breaks. A speed of zero or less lets plain characters all appear in one
			// frame, and the loop stops only at punctuation waits.
			while( m_sScriptText.Length > m_iTextCount )
			{
				//指定時間待ったらテキストを繋げる
				m_fTextWait -= Time.deltaTime;
				
				//改ページした場合は残りの文章表示
				if( m_bBlockDisp )
				{
					// After BlockDisp the wait is forced to zero on every pass, so all remaining
					// characters are appended in this one frame.
					m_fTextWait = 0.0f;
				}
				
				//テキストを追加する
				if( 0.0f >= m_fTextWait )
				{
					//テキスト
					GetTextField().text += m_sScriptText[ m_iTextCount ];
					
					//次の文字までの時間
					m_fTextWait = GetWaitTime( m_sScriptText.Substring( m_iTextCount ) );

					if( null != m_sTalker )
					{
						// The character just appended decides the mouth: it closes on punctuation
						// and otherwise follows m_bOpenMouse.
						m_sTalker.SetTalk( IsOpenMouse( m_sScriptText[ m_iTextCount ] ) );
					}
					
					++m_iTextCount;
				}
				else
				{
					break;
				}
				
				//テキスト最後までいったら
				if( m_sScriptText.Length <= m_iTextCount )
				{
					// eWAIT stops further typing; the command now ends only through BlockDisp or
					// Skip.
					m_eState		= EState.eWAIT;
					WriteLog();
					break;
				}
			}
			
		}
		
		protected void WriteLog()
		{
			// The flag keeps the line from being logged twice, for example when Skip follows a
			// line that has finished typing.
			if( m_bWrite )
			{
				return ;
			}
			
			
			//発言者名
			if( false == string.IsNullOrEmpty( m_sTalkerName ) )
			{
				// Log format: "【name】\r\n" (only when a name exists), then the text, then a blank
				// line.
				Manager.m_sLog.text += "【" + m_sTalkerName + "】\r\n";
			}
			
			//内容			
			Manager.m_sLog.text     += m_sScriptText + "\r\n\r\n";
			
			//次コマンドの矢印を表示
			Manager.m_sNextMarker.gameObject.SetActive( true );



			//喋っているキャラの口を閉じる
			if( null != m_sTalker )
			{
				m_sTalker.SetTalk( false );
			}
			
			Manager.LogButton.isEnabled = true;
			m_bWrite = true;
		}
		
		/// <summary>
		/// 口パクをするかを指定
		/// </summary>
		/// <param name="word"></param>
		/// <returns></returns>
		protected bool IsOpenMouse( char word )
		{
			char[]	awNoMouse = new char[]
			{
				'…' , '。' , '！' , '？' , '、'
			};
			
			
			for( int i = 0 ; i < awNoMouse.Length ; i ++ )
			{
				if( awNoMouse[ i ] == word )
				{
					return false;
				}
			}
			
			// The five listed characters always close the mouth; any other character opens it only
			// if SetMouse has not turned it off.
			return true && m_bOpenMouse;
		}
		
		protected float GetWaitTime( string text )
		{
			// text is the rest of the script from the current character, so text[1] is the
			// character that comes next.
			char	word = text[ 0 ] ;
			
			char[]	aPunc = new char[] {
				'、'
			};
			
			char[]	aCom = new char[] {
				'。' , '！' , '？'
			};
			
			for( int i = 0 ;  i < aPunc.Length ; i ++ )
			{
				if( aPunc[ i ] == word )
				{
					// '、' waits m_fPuncTime (0.2 s). '…' is in neither list and gets the normal
					// span.
					return m_fPuncTime;
				}
			}
			for( int i = 0 ;  i < aCom.Length ; i ++ )
			{
				if( aCom[ i ] == word )
				{
					if( 1 < text.Length )
					{
						char	afterChar = text[ 1 ] ;
						for( int j = 0 ; j < aCom.Length ; j ++ )
						{
							if( aCom[ j ] == afterChar  )
							{
								// In a run such as "！？", the first mark is followed by another, so
								// it gets only the normal span; the last mark in the run gets
								// m_fCommaTime (0.5 s).
								return m_fTextWaitSpan;
							}
						}
						return m_fCommaTime;
					}
					return m_fCommaTime;
				}
			}
			
			return m_fTextWaitSpan;
		}
		
		/// <summary>
		/// Virtual, so a derived command can send the text to a different label; Init, UpdateText
		/// and Skip all write through it.
		/// </summary>
		protected virtual UILabel  GetTextField()
		{
			return Manager.m_sTextField;	
		}
		
		public override void BlockDisp()
		{
			// The flag stays set, so a BlockDisp during eBLINGIN shows the whole text as soon as
			// typing starts.
			m_bBlockDisp = true;
			//途中であれば終了
			if( m_eState == EState.eWAIT )
			{
				End();
			}
			
		}
		
		protected override void End()
		{
			Sound_Manager.SE.PlaySE( ESEMenuKind.eSELECT );

			base.End();
		}
		
		public override void Skip()
		{
			// This completes the line even while the window is still animating in, and ends
			// without the select sound.
			GetTextField().text = m_sScriptText;
			WriteLog();
			base.End();
		}
		
		/// <summary>
		/// コマンドの各パラメタの順番
		/// </summary>
		private enum EParam
		{
			/// <summary>
			/// Each value is an index into the param array. eCHARAID is 5, the literal index Init
			/// uses for the talker ID.
			/// </summary>
			ePOS ,//ウィンドウの表示場所
			eNAME ,//発言者名
			eCONTENT ,//発言中容
			eSPEED , //!< 発言速度
			ePLATETYPE , //!< 名前板の色替え
			eCHARAID ,//!<  キャラ
		}

		
		
		
		/// <summary>
		/// ゲーム内シナリオ状態
		/// </summary>
		protected  enum EState	
		{
			/// <summary>
			/// Init sets ePROGRESS, or eBLINGIN if the window is still animating in; UpdateText
			/// moves to eWAIT when it reaches the end of the text.
			/// </summary>
			eWAIT ,//待機中
			eBLINGIN ,//文章の表示前
			ePROGRESS ,//文章の表示中
		}
					
		/// <summary>
		/// 会話スクリプトとして使う構造体
		/// </summary>
		private struct	stScriptInfo
		{
			public int iPosition;
			public string sCommand;
			public string sParams;
		}

	}
}
