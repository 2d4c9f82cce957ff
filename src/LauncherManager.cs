/*
 * Drives the shared launcher (user info, launcher, menu and home parts) around the home screens.
 * The Goto* handlers and PrevScene start the Change or Prev coroutines. Those coroutines send
 * queued API requests, update the static history, then either hand off to SceneChanger or load the
 * target scene additively through ChangeScene. Out plays the current screen's and the launcher's
 * out animations and waits for them before a load, while In, Bllingin and Dismiss move the
 * launcher parts toward the visibility recorded in m_abDefaultList. m_bBusy stops a second
 * ChangeScene from starting while one is loading, and UpdateInfo refreshes the badge counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using P31RestKit;
using Master;

/// <summary>
/// 各ホーム画面代理
/// </summary>
public class LauncherManager : MonoBehaviour
{
	/// <summary>
	/// ホーム画面
	/// </summary>
	public enum EHomeType
	{
		/// <summary>
		/// Member names matter: ChangeScene drops the first character to get the scene name, so
		/// eHOMEBASE loads a scene called HOMEBASE, and renaming a member changes the scene it
		/// loads.
		/// </summary>
		eHOME,
		eSHOP,
		eGACHA,
		eCOMBINE,
		ePARTYEDIT,
		eLIST,
		eFRIEND,
		ePRESENT,
		eWORLDMAP,
		eFIELDMAP,
		eEQUIPROOT,
		eEQUIP,
		eEQUIPLIST,
		eEQUIPMIXROOT,
		eEQUIPMIX,
		eEQUIPSELL,
		eEQUIPEVOL,
		eEQUIPCHARASELECT,
		eMENULIST,
		eMATERIALLIST,
		eMATERIALSELL,
		eNAMECHANGE,
		eWHALE,
		eHOMEBASE,
		/// <summary>
		/// Marks that no screen is current; ChangeScene turns it into eHOMEBASE before loading.
		/// </summary>
		eNONE,
		eCORRELATIONDIAGRAM,
		eEQUIPCREATOR,
		eMODIFIERLIST,
		eMODIFIERSALE,
		eFIELDMAP_EVENT,
		eRANKING,
	}

	/// <summary>
	/// Screens that share a group other than eNONE move between each other by additive loading;
	/// crossing between groups goes through SceneChanger instead (see Change).
	/// </summary>
	public enum EGroup
	{
		eNONE,
		eEQUIP,
	}

	/// <summary>
	/// たらいの球の色
	/// </summary>
	public enum ELampType
	{
		/// <summary>
		/// Values double as indices into m_asLampButton: SetLampType activates only the entry whose
		/// index equals the value, so eHOME shows element 0 and eDISABLE shows element 3.
		/// </summary>
		eHOME,
		eCLOSE,
		eNONE,
		eDISABLE,
	}

	/// <summary>
	/// 各検知別表示
	/// </summary>
	public enum ELauncherItem
	{
		/// <summary>
		/// Values index both m_abDefaultList and m_asAnimationCtrl, so those arrays must follow
		/// this order: eUSERINFO 0, eLAUNCHER 1, eMENU 2, eHOME 3.
		/// </summary>
		eUSERINFO,
		eLAUNCHER,
		eMENU,
		eHOME,
	}


	/// <summary>
	/// シーン変更スタック用
	/// </summary>
	static public EHomeType m_eScene = EHomeType.eNONE;
	/// <summary>
	/// Back stack of screens: Change pushes the screen being left, Prev pops the last one, and
	/// reaching eHOMEBASE empties it.
	/// </summary>
	static public List<EHomeType> m_vPrevScene = new List<EHomeType>();

	/// <summary>
	/// Forgets the current screen and the history; both are static, so otherwise they outlive the
	/// launcher object.
	/// </summary>
	static public void Reset()
	{
		m_eScene = EHomeType.eNONE;
		m_vPrevScene.Clear();
	}

	/// <summary>
	/// Acts on the first LauncherManager found in the scene and does nothing when there is none.
	/// </summary>
	static public void SetDispLauncher( bool disp )
	{
		LauncherManager launcher = FindObjectOfType<LauncherManager>();
		if ( null != launcher )
		{
			if ( disp )
			{
				launcher.Bllingin();
			}
			else
			{
				launcher.Dismiss();
			}
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// Caches the badge objects by their child paths so UpdateInfo can toggle and label them
		// later.
		m_goPresentBadge = Util.FindOfNameEx( transform, "btn_present/number" ).gameObject;
		m_goFriendRequestBadge = Util.FindOfNameEx( transform, "btn_friend/number" ).gameObject;
		m_goGachaBadge = Util.FindOfNameEx( transform, "btn_shop/number" ).gameObject;
		m_goCorreationBadge = Util.FindOfNameEx( transform, "btn_CorrelationDiagram/number" ).gameObject;

		// In single mode the scene already holds its screen, so only the lamp and the in animation
		// are set up. Otherwise, if no screen is bound yet, the launcher loads one: the type of a
		// screen already in the scene, or the static m_eScene (eNONE leads to the home base).
		if ( m_bSingleMode )
		{
			m_sCurrentMenu = FindObjectOfType<HomeManagerBase>();
			SetLampType( m_eLampType );
			StartCoroutine( In() );
		}
		else if ( null == m_sCurrentMenu )
		{
			m_sCurrentMenu = FindObjectOfType<HomeManagerBase>();
			if ( null != m_sCurrentMenu )
			{
				StartCoroutine( ChangeScene( m_sCurrentMenu.m_eSceneType ) );
			}
			else
			{
				StartCoroutine( ChangeScene( m_eScene ) );
			}
		}

		// Badges are refreshed right away, before any scene load started above has finished.
		UpdateInfo();
	}

	/// <summary>
	/// Runs after each additive load, only on the home screen, and advances one tutorial stage per
	/// visit using PlayerPrefs flags. Before the third main quest is cleared, the first visit shows
	/// the edit arrow and the next visit shows the world arrow. Before the mix tutorial is cleared,
	/// the menu stage runs, and once that stage's flag exists the mission tutorial starts instead.
	/// </summary>
	void CheckTutorial()
	{
		if ( EHomeType.eHOME == m_sCurrentMenu.m_eSceneType )
		{
			if ( !GameStateManager.Tutorial.IsClear( ETutorial.eMAIN_3RD_QUEST ) )
			{
				if ( !PlayerPrefs.HasKey( "TUTORIAL_GOTO_EDIT" ) )
				{
					PlayerPrefs.SetInt( "TUTORIAL_GOTO_EDIT", 1 );
					PlayerPrefs.Save();
					// やるとしたら編成と世界のみ
					UIButton[] list = FindObjectsOfType<UIButton>();
					foreach ( UIButton button in list )
					{
						// CompareTo returns 0 only for an exact name match, so every other
						// UIButton in the scene is disabled, not just the launcher's.
						button.isEnabled = 0 == button.gameObject.name.CompareTo( "btn_bazar" );
					}
					m_goArrowEdit.SetActive( true );
				}
				else if ( !PlayerPrefs.HasKey( "TUTORIAL_GOTO_WORLD" ) )
				{
					PlayerPrefs.SetInt( "TUTORIAL_GOTO_WORLD", 1 );
					PlayerPrefs.Save();
					// やるとしたら編成と世界のみ
					UIButton[] list = FindObjectsOfType<UIButton>();
					foreach ( UIButton button in list )
					{
						button.isEnabled = 0 == button.gameObject.name.CompareTo( "btn_continue" );
					}
					m_goArrowWorld.SetActive( true );
				}
			}
			else if ( !GameStateManager.Tutorial.IsClear( ETutorial.eMAIN_MIX ) )
			{
				// This branch reads TUTORIAL_GOTO_MIX but never writes it, so the menu-only lock
				// repeats on each home visit for as long as the key is absent.
				if ( !PlayerPrefs.HasKey( "TUTORIAL_GOTO_MIX" ) )
				{
					// やるとしたらメニューのみ
					UIButton[] list = FindObjectsOfType<UIButton>();
					foreach ( UIButton button in list )
					{
						button.isEnabled = 0 == button.gameObject.name.CompareTo( "btn_menu" );
					}
					m_goArrowMix.SetActive( true );
				}
				else
				{
					Launcher_MissionTutorial mission = FindObjectOfType<Launcher_MissionTutorial>();
					mission.Init();
				}
			}
		}
	}


	/// <summary>
	/// シーン切り替え
	/// </summary>
	IEnumerator ChangeScene( EHomeType home )
	{
		// One load at a time: a call made while m_bBusy is set is dropped, not queued.
		if ( m_bBusy )
		{
			yield break;
		}

		// Hides tutorial arrows from the previous visit; CheckTutorial may show one again after
		// the load.
		m_goArrowWorld.SetActive( false );
		m_goArrowEdit.SetActive( false );

		m_bBusy = true;

		if ( home == EHomeType.eNONE )
		{
			home = EHomeType.eHOMEBASE;
		}

		// Example: eEQUIPLIST gives "EQUIPLIST", which is both the scene loaded below and the name
		// passed for the frame-rate setting.
		string sceneName = home.ToString().Substring( 1 );
		GameStateManager.SetNextTargetFrameRate( sceneName );

		// Out(true) also closes and destroys the current screen, so the new scene arrives without
		// the old screen under the launcher.
		yield return StartCoroutine( Out( true ) );

		// Loaded additively so the launcher's own scene stays alive; the coroutine resumes when
		// loading completes.
		AsyncOperation async = Application.LoadLevelAdditiveAsync( sceneName );
		yield return async;

		GameStateManager.SetTargetFrameRate();
		// Binds the HomeManagerBase from the newly loaded scene as the current screen, which
		// CheckTutorial reads next.
		m_sCurrentMenu = FindObjectOfType<HomeManagerBase>();

		m_bBusy = false;
		CheckTutorial();
		// The home base collects the day's login bonus (its card, then the news and the missions).
		if ( EHomeType.eHOMEBASE == home )
		{
			LoginBonusChecker.Check();
		}
	}

	/// <summary>
	/// 表示物のオン/オフ
	/// </summary>
	public void SetDispObject( ELauncherItem kind, bool disp )
	{
		// Only records the wanted state; the animation follows on the next In, Bllingin or
		// CloseMenu call. For eMENU, m_goCollider is also switched at once.
		m_abDefaultList[(int)kind] = disp;
		if ( ELauncherItem.eMENU == kind )
		{
			m_goCollider.SetActive( disp );
		}
	}

	/// <summary>
	/// テーマに合わせてたらいの球色変更
	/// </summary>
	public void SetLampType( ELampType lampType )
	{
		m_eLampType = lampType;

		for ( int i = 0; i < m_asLampButton.Length; ++i )
		{
			m_asLampButton[i].SetActive( (int)lampType == i );
		}
	}

	/// <summary>
	/// Yields nothing and ends at once; In waits on it as its last step.
	/// </summary>
	public IEnumerator ChangeLampType()
	{
		yield break;
	}

	/// <summary>
	/// インアニメーション
	/// </summary>
	IEnumerator In()
	{
		// Waits until the fade reports that it has finished fading in before animating anything.
		while ( !FadeController.IsFadeIn )
		{
			yield return true;
		}

		// Each part is brought to its recorded state: wanted parts not yet in play their in
		// animation, and unwanted parts that are in play out. The loop runs over m_abDefaultList,
		// so m_asAnimationCtrl needs at least as many entries.
		for ( int i = 0; i < m_abDefaultList.Length; ++i )
		{
			if ( null == m_asAnimationCtrl[i] )
			{
				continue;
			}

			if ( m_abDefaultList[i] )
			{
				if ( !m_asAnimationCtrl[i].IsInAnimationEnd() )
				{
					m_asAnimationCtrl[i].PlayInAnimation();
				}
			}
			else
			{
				if ( m_asAnimationCtrl[i].IsInAnimationEnd() )
				{
					m_asAnimationCtrl[i].PlayOutAnimation();
				}
			}
		}

		yield return StartCoroutine( ChangeLampType() );
	}


	/// <summary>
	/// アウトアニメーション
	/// </summary>
	IEnumerator Out( bool outMenu )
	{
		bool anim = true;

		// OnClose runs even when outMenu is false. Only with outMenu true are the screen's own
		// animators played out and awaited, and the screen destroyed and unbound.
		if ( null != m_sCurrentMenu )
		{
			m_sCurrentMenu.OnClose();
			if ( outMenu )
			{
				AnimationController[] currentAnim = m_sCurrentMenu.GetComponentsInChildren<AnimationController>();

				for ( int i = 0; i < currentAnim.Length; ++i )
				{
					if ( currentAnim[i].IsInAnimationEnd() )
					{
						currentAnim[i].PlayOutAnimation();
						Debug.Log( currentAnim[i].gameObject.name );
					}
				}

				// アニメーション終了待ち
				for ( int i = 0; i < currentAnim.Length; ++i )
				{
					while ( !currentAnim[i].IsAnimationEnd() )
					{
						yield return true;
					}
				}

				Destroy( m_sCurrentMenu.gameObject );
				m_sCurrentMenu = null;
			}
		}

		// Every launcher part that is in plays out, whatever m_abDefaultList says.
		for ( int i = 0; i < m_abDefaultList.Length; ++i )
		{
			if ( null == m_asAnimationCtrl[i] )
			{
				continue;
			}

			if ( m_asAnimationCtrl[i].IsInAnimationEnd() )
			{
				m_asAnimationCtrl[i].PlayOutAnimation();
			}
		}

		// A shop popup opened by OnPressShop is destroyed here, so the next press creates a fresh
		// one.
		if ( null != m_goShopPopupObject )
		{
			Destroy( m_goShopPopupObject );
			m_goShopPopupObject = null;
		}

		// 全部しめるまで
		do
		{
			anim = false;
			for ( int i = 0; i < m_abDefaultList.Length; ++i )
			{
				if ( null == m_asAnimationCtrl[i] )
				{
					continue;
				}

				if ( m_abDefaultList[i] )
				{
					if ( null == m_asAnimationCtrl[i] )
					{
						continue;
					}

					if ( !m_asAnimationCtrl[i].IsAnimationEnd() )
					{
						anim |= true;
					}
				}
			}

			yield return true;
		} while ( anim );
	}

	/// <summary>
	/// フッターをたらいに押し込む
	/// </summary>
	/// <returns></returns>
	public bool Bllingin()
	{
		// Applies m_abDefaultList at once, without waiting for the fade, and returns true if any
		// animation was started or false if every part already matched.
		bool anim = false;

		for ( int i = 0; i < m_abDefaultList.Length; ++i )
		{
			if ( null == m_asAnimationCtrl[i] )
			{
				continue;
			}

			if ( m_abDefaultList[i] )
			{
				if ( !m_asAnimationCtrl[i].IsInAnimationEnd() )
				{
					m_asAnimationCtrl[i].PlayInAnimation();
					anim = true;
				}
			}
			else
			{
				if ( m_asAnimationCtrl[i].IsInAnimationEnd() )
				{
					m_asAnimationCtrl[i].PlayOutAnimation();
					anim = true;
				}
			}
		}

		return anim;
	}

	public void Bllingin( ELauncherItem kind )
	{
		// Plays the part's in animation with no null or state check.
		m_asAnimationCtrl[(int)kind].PlayInAnimation();
	}

	public bool Dismiss()
	{
		bool anim = false;

		// Loops over m_asAnimationCtrl itself and plays out every part that is in; the return
		// value says whether anything moved.
		for ( int i = 0; i < m_asAnimationCtrl.Length; ++i )
		{
			if ( null == m_asAnimationCtrl[i] )
			{
				continue;
			}

			if ( m_asAnimationCtrl[i].IsInAnimationEnd() )
			{
				m_asAnimationCtrl[i].PlayOutAnimation();
				anim = true;
			}
		}

		return anim;
	}

	public void Dismiss( ELauncherItem kind )
	{
		m_asAnimationCtrl[(int)kind].PlayOutAnimation();
	}

	public void ReserveAPI( APIBase api )
	{
		// Queued requests are sent by PostAPI at the start of the next Change or Prev.
		m_vAPIList.Add( api );
	}

	public void ClearReserveAPI()
	{
		// Drops the queued requests without sending them.
		m_vAPIList.Clear();
	}

	/// <summary>
	/// 検知ボタンの表示非表示
	/// </summary>
	/// <param name="blingin"></param>
	void DispLauncherButton( bool blingin )
	{
		// Only the eMENU part is moved here. While it is in, m_goCollider and the second launcher
		// button are disabled, and they are enabled again when it goes out.
		int index = (int)ELauncherItem.eMENU;

		if ( blingin )
		{
			if ( !m_asAnimationCtrl[index].IsInAnimationEnd() )
			{
				m_asAnimationCtrl[index].PlayInAnimation();
			}

			// ボタン系無効化
			m_goCollider.SetActive( false );
			// Index 1 of m_asLauncherButton is the one toggled, so the array needs at least two
			// entries.
			m_asLauncherButton[1].SetActive( false );
		}
		else
		{
			if ( !m_asAnimationCtrl[index].IsOutAnimationEnd() )
			{
				m_asAnimationCtrl[index].PlayOutAnimation();
			}

			// ボタン系有効化
			m_goCollider.SetActive( true );
			m_asLauncherButton[1].SetActive( true );
		}
	}

	/// <summary>
	/// メニューオープン
	/// </summary>
	public void OpenMenu()
	{
		// 全部しめるまで
		for ( int i = 0; i < m_abDefaultList.Length; ++i )
		{
			// If any part is still animating the call returns, so presses made during a transition
			// are ignored.
			if ( !m_asAnimationCtrl[i].IsAnimationEnd() )
			{
				return;
			}
		}

		// Plays in every part, including those m_abDefaultList hides. DispLauncherButton(false)
		// then plays the eMENU part out if it is not already out and re-enables the buttons.
		for ( int i = 0; i < m_abDefaultList.Length; ++i )
		{
			if ( !m_asAnimationCtrl[i].IsInAnimationEnd() )
			{
				m_asAnimationCtrl[i].PlayInAnimation();
			}
			else
			{
			}
		}

		DispLauncherButton( false );
	}

	/// <summary>
	/// メニュークローズ
	/// </summary>
	public void CloseMenu()
	{
		// 全部しめるまで
		for ( int i = 0; i < m_abDefaultList.Length; ++i )
		{
			if ( !m_asAnimationCtrl[i].IsAnimationEnd() )
			{
				return;
			}
		}

		// Skips eMENU and plays out the parts that m_abDefaultList hides. DispLauncherButton(true)
		// then brings the eMENU part in and disables the collider and the second button.
		for ( int i = 0; i < m_abDefaultList.Length; ++i )
		{
			if ( (int)ELauncherItem.eMENU == i )
			{
				continue;
			}

			if ( !m_abDefaultList[i] )
			{
				if ( m_asAnimationCtrl[i].IsInAnimationEnd() )
				{
					m_asAnimationCtrl[i].PlayOutAnimation();
				}
			}
			else
			{
			}
		}

		DispLauncherButton( true );
	}

	public void GotoRanking()
	{
		StartCoroutine( Change( EHomeType.eRANKING ) );
	}

	public void GotoNameChange()
	{
		StartCoroutine( Change( EHomeType.eNAMECHANGE ) );
	}

	public void GotoHome()
	{
		StartCoroutine( Change( EHomeType.eHOMEBASE ) );
	}

	public void GotoWhale()
	{
		StartCoroutine( Change( EHomeType.eWHALE ) );
	}

	public void GotoWorldMap()
	{
		StartCoroutine( Change( EHomeType.eWORLDMAP ) );
	}

	public void GotoQuest()
	{
		// The event field map is chosen only when event data exists, the server time has enabled
		// event areas, LastCountry is one of them and IsEnableArea accepts it. Every other case
		// opens the normal field map.
		if ( null == GameStateManager.EventData )
		{
			GotoFieldMap();
			return;
		}
		List<int> enabledList = GameStateManager.EventData.GetEnableEventArea( GameStateManager.GetServerNow() );
		if ( null == enabledList || 0 >= enabledList.Count )
		{
			GotoFieldMap();
			return;
		}

		// Example: enabled areas [5, 7] with LastCountry 7 give eventArea 7, which is then
		// checked. With LastCountry 3 it stays 0, so area 0 is checked instead.
		int eventArea = 0;
		int nextSceneArea = GameStateManager.Common.LastCountry;
		foreach ( var area in enabledList )
		{
			if ( nextSceneArea == area )
			{
				eventArea = nextSceneArea;
				break;
			}
		}
		// ダイレクトにNOAHイベントエリアを開いているときは通常エリアにもどす
		if ( !GameStateManager.IsEnableArea( eventArea ) )
		{
			GotoFieldMap();
			return;
		}

		GotoFieldMapEvent();
	}

	public void GotoFieldMap()
	{
		StartCoroutine( Change( EHomeType.eFIELDMAP ) );
	}

	public void GotoFieldMapEvent()
	{
		StartCoroutine( Change( EHomeType.eFIELDMAP_EVENT ) );
	}

	public void GotoBattle()
	{
		// Bypasses Change, so the history and the queued API requests are left as they are.
		SceneChanger.Request( ESceneID.eBATTLE );
	}

	public void GotoShop()
	{
		StartCoroutine( Change( EHomeType.eSHOP ) );
	}

	public void GotoGacha()
	{
		StartCoroutine( Change( EHomeType.eGACHA ) );
	}

	public void GotoEquipRoot()
	{
		StartCoroutine( Change( EHomeType.eEQUIPROOT ) );
	}

	public void GotoEquipCharaSelect()
	{
		StartCoroutine( Change( EHomeType.eEQUIPCHARASELECT ) );
	}

	public void GotoMaterialList()
	{
		StartCoroutine( Change( EHomeType.eMATERIALLIST ) );
	}

	public void GotoMaterialSell()
	{
		StartCoroutine( Change( EHomeType.eMATERIALSELL ) );
	}

	public void GotoEquip()
	{
		StartCoroutine( Change( EHomeType.eEQUIP ) );
	}

	public void GotoEquipList()
	{
		StartCoroutine( Change( EHomeType.eEQUIPLIST ) );
	}

	public void GotoEquipMixRoot()
	{
		StartCoroutine( Change( EHomeType.eEQUIPMIXROOT ) );
	}

	public void GotoEquipMix()
	{
		StartCoroutine( Change( EHomeType.eEQUIPMIX ) );
	}

	public void GotoEquipSell()
	{
		StartCoroutine( Change( EHomeType.eEQUIPSELL ) );
	}

	public void GotoCorrelationDiagram()
	{
		StartCoroutine( Change( EHomeType.eCORRELATIONDIAGRAM ) );
	}

	/// <summary>
	/// Same target as GotoEquipMix; OnPressEquipSell likewise matches GotoEquipSell.
	/// </summary>
	public void OnPressEquipMix()
	{
		StartCoroutine( Change( EHomeType.eEQUIPMIX ) );
	}

	public void OnPressEquipSell()
	{
		StartCoroutine( Change( EHomeType.eEQUIPSELL ) );
	}

	public void OnPressEquipEvol()
	{
		StartCoroutine( Change( EHomeType.eEQUIPEVOL ) );
	}

	public void GotoCreator()
	{
		StartCoroutine( Change( EHomeType.eEQUIPCREATOR ) );
	}

	public void GotoModifierList()
	{
		StartCoroutine( Change( EHomeType.eMODIFIERLIST ) );
	}

	public void GotoModifierSell()
	{
		StartCoroutine( Change( EHomeType.eMODIFIERSALE ) );
	}

	public void GotoPresent()
	{
		StartCoroutine( Change( EHomeType.ePRESENT ) );
	}

	public void GotoFriend()
	{
		StartCoroutine( Change( EHomeType.eFRIEND ) );
	}

	public void GotoMenuList()
	{
		StartCoroutine( Change( EHomeType.eMENULIST ) );
	}

	public void GotoPartyEdit()
	{
		StartCoroutine( Change( EHomeType.ePARTYEDIT ) );
	}

	public void GotoContinue()
	{
		// Continue goes to the normal field map, the same as GotoFieldMap.
		GotoFieldMap();
	}

	/// <summary>
	/// API 実行
	/// </summary>
	/// <returns></returns>
	IEnumerator PostAPI()
	{
		// Registers every queued request with NetworkManager and empties the queue, then yields
		// each frame while NetworkManager reports it is executing.
		if ( 0 >= m_vAPIList.Count )
		{
			yield break;
		}

		for ( int i = 0; i < m_vAPIList.Count; ++i )
		{
			NetworkManager.Regist( m_vAPIList[i] );
		}
		m_vAPIList.Clear();

		while ( NetworkManager.IsExec() )
		{
			yield return true;
		}
	}

	/// <summary>
	/// 別エリアへ チェンチェン♪
	/// </summary>
	/// <param name="home"></param>
	/// <returns></returns>
	IEnumerator Change( EHomeType home )
	{
		// A request for the screen that is already current, or one made during a load, is ignored.
		if ( home == m_eScene || m_bBusy )
		{
			yield break;
		}

		yield return StartCoroutine( PostAPI() );

		// The screen being left is pushed before the transition runs. A move to eHOMEBASE then
		// empties the stack, so going back from home has nothing to pop.
		m_vPrevScene.Add( m_eScene );
		EHomeType ePrevScene = m_eScene;
		m_eScene = home;
		if ( home == EHomeType.eHOMEBASE )
		{
			m_vPrevScene.Clear();
		}

		// Screens with a scene of their own play Out(false) and hand off to SceneChanger. The two
		// field map targets instead ask GameStateManager for the last field map, normal or event.
		switch ( home )
		{
		case EHomeType.eWORLDMAP:
			yield return StartCoroutine( Out( false ) );
			SceneChanger.Request( ESceneID.eWORLDMAP );
			break;
		case EHomeType.eFIELDMAP:
			yield return StartCoroutine( Out( false ) );
			GameStateManager.ChangeLastFieldMapRequest( false );
			break;
		case EHomeType.eFIELDMAP_EVENT:
			yield return StartCoroutine( Out( false ) );
			GameStateManager.ChangeLastFieldMapRequest( true );
			break;
		case EHomeType.eWHALE:
			yield return StartCoroutine( Out( false ) );
			SceneChanger.Request( ESceneID.eWHALE );
			break;

		case EHomeType.eSHOP:
			yield return StartCoroutine( Out( false ) );
			SceneChanger.Request( ESceneID.eSHOP );
			break;
		case EHomeType.eCORRELATIONDIAGRAM:
			yield return StartCoroutine( Out( false ) );
			SceneChanger.Request( ESceneID.eCORRELATIONDIAGRAM );
			break;

		default:
			// 別のグループシーンへ遷移する時は強制読み込みする
			// 別グループシーンから同じくグループシーンに遷移する時は強制読み込みする
			EGroup nextGrop = GetHomeGroup( home );
			EGroup prevGrop = GetHomeGroup( ePrevScene );
			if ( EGroup.eNONE != nextGrop ||
				EGroup.eNONE != prevGrop )
			{
				if ( nextGrop == prevGrop )
				{
					m_sCurrentMenu = FindObjectOfType<HomeManagerBase>();
					// Started without yielding, so Change finishes while ChangeScene is still
					// running; m_bBusy covers that window.
					StartCoroutine( ChangeScene( home ) );
				}
				else
				{
					yield return StartCoroutine( Out( false ) );
					SceneChanger.Request( HomeTypeToSceneID( home ) );
				}
			}
			else if ( m_bSingleMode )
			{
				yield return StartCoroutine( Out( false ) );
				SceneChanger.Request( ESceneID.eHOME );
			}
			else
			{
				StartCoroutine( ChangeScene( home ) );
			}

			break;
		}
	}

	/// <summary>
	/// 戻る
	/// </summary>
	/// <returns></returns>
	IEnumerator Prev()
	{
		yield return StartCoroutine( PostAPI() );

		// Pops the last history entry, or targets eHOMEBASE with m_eScene left unchanged when the
		// stack is empty. It then picks the transition by the same rules as Change, without the
		// m_bBusy or same-screen check. Example: after going from eHOMEBASE to ePRESENT the stack
		// is [eHOMEBASE], so Prev returns there and clears it.
		EHomeType ePrevScene = m_eScene;
		EHomeType home = EHomeType.eHOMEBASE;
		if ( 0 < m_vPrevScene.Count )
		{
			int index = m_vPrevScene.Count - 1;
			home = m_vPrevScene[index];
			m_vPrevScene.RemoveAt( index );
			m_eScene = home;
		}
		if ( home == EHomeType.eHOMEBASE )
		{
			m_vPrevScene.Clear();
		}

		switch ( home )
		{
		case EHomeType.eWORLDMAP:
			StartCoroutine( Out( false ) );
			SceneChanger.Request( ESceneID.eWORLDMAP );
			break;
		case EHomeType.eFIELDMAP:
			StartCoroutine( Out( false ) );
			GameStateManager.ChangeLastFieldMapRequest( false );
			break;
		case EHomeType.eFIELDMAP_EVENT:
			StartCoroutine( Out( false ) );
			GameStateManager.ChangeLastFieldMapRequest( true );
			break;
		case EHomeType.eWHALE:
			StartCoroutine( Out( false ) );
			SceneChanger.Request( ESceneID.eWHALE );
			break;
		case EHomeType.eSHOP:
			yield return StartCoroutine( Out( false ) );
			SceneChanger.Request( ESceneID.eSHOP );
			break;
		case EHomeType.eCORRELATIONDIAGRAM:
			StartCoroutine( Out( false ) );
			SceneChanger.Request( ESceneID.eCORRELATIONDIAGRAM );
			break;

		default:
			// 別のグループシーンへ遷移する時は強制読み込みする
			// 別グループシーンから同じくグループシーンに遷移する時は強制読み込みする
			EGroup nextGrop = GetHomeGroup( home );
			EGroup prevGrop = GetHomeGroup( ePrevScene );
			if ( EGroup.eNONE != nextGrop ||
				EGroup.eNONE != prevGrop )
			{
				if ( nextGrop == prevGrop )
				{
					m_sCurrentMenu = FindObjectOfType<HomeManagerBase>();
					StartCoroutine( ChangeScene( home ) );
				}
				else
				{
					yield return StartCoroutine( Out( false ) );
					SceneChanger.Request( HomeTypeToSceneID( home ) );
				}
			}
			else if ( m_bSingleMode )
			{
				StartCoroutine( Out( false ) );
				SceneChanger.Request( ESceneID.eHOME );
			}
			else
			{
				StartCoroutine( ChangeScene( home ) );
			}
			break;
		}
	}

	/// <summary>
	/// The ten listed screens form eEQUIP. eEQUIP, eEQUIPROOT and eEQUIPCHARASELECT are not listed,
	/// so they count as eNONE.
	/// </summary>
	static EGroup GetHomeGroup( EHomeType home )
	{
		switch ( home )
		{
		case EHomeType.eEQUIPLIST:
		case EHomeType.eEQUIPMIXROOT:
		case EHomeType.eEQUIPMIX:
		case EHomeType.eEQUIPSELL:
		case EHomeType.eEQUIPEVOL:
		case EHomeType.eMATERIALLIST:
		case EHomeType.eMATERIALSELL:
		case EHomeType.eEQUIPCREATOR:
		case EHomeType.eMODIFIERLIST:
		case EHomeType.eMODIFIERSALE:
			return EGroup.eEQUIP;
		default:
			return EGroup.eNONE;
		}
	}

	public void PrevScene()
	{
		// Public entry point for going back, starting the Prev coroutine.
		StartCoroutine( Prev() );
	}

	/// <summary>
	/// ユーザー情報更新
	/// </summary>
	public void UpdateInfo()
	{
		// Each badge below is shown only for a positive count, with its label set to that count.
		Launcher_UserInfo script = gameObject.GetComponentInChildren<Launcher_UserInfo>();
		if ( null != script )
		{
			script.UpdateInfo();
		}

		if ( null != GameStateManager.Present &&
			0 < GameStateManager.Present.count )
		{
			m_goPresentBadge.SetActive( true );
			m_goPresentBadge.GetComponentInChildren<UILabel>().text = GameStateManager.Present.count.ToString();
		}
		else
		{
			m_goPresentBadge.SetActive( false );
		}

		if ( null != GameStateManager.Friend &&
			null != GameStateManager.Friend.recieve &&
			0 < GameStateManager.Friend.recieve.count )
		{
			m_goFriendRequestBadge.SetActive( true );
			m_goFriendRequestBadge.GetComponentInChildren<UILabel>().text = GameStateManager.Friend.recieve.count.ToString();
		}
		else
		{
			m_goFriendRequestBadge.SetActive( false );
		}

		// Counts the draws affordable now: for each enabled normal or event gacha, the owned count
		// of its first price item is divided by the required count, using integer division.
		// Example: 25 owned at 10 per draw adds 2.
		int gachaEnableCount = 0;
		if ( null != MasterData.Gacha &&
			null != MasterData.Gacha.list &&
			0 < MasterData.Gacha.list.Length )
		{
			for ( int gachaIndex = 0; gachaIndex < MasterData.Gacha.list.Length; ++gachaIndex )
			{
				var data = MasterData.Gacha.list[gachaIndex];
				var price = MasterData.Price.Find( data.price_cn );
				// 期限内でないならスキップ
				if ( !GameStateManager.CheckGachaEnable( data ) )
				{
					continue;
				}

				switch ( (EGachaKind)data.type )
				{
				case EGachaKind.eNORMAL:
				case EGachaKind.eEVENT:
					gachaEnableCount += GameStateManager.Inventory.GetItemCount( price.item[0].cn ) / price.item[0].count;
					break;
				}
			}

			m_goGachaBadge.SetActive( 0 < gachaEnableCount );
			if ( m_goGachaBadge.activeSelf )
			{
				m_goGachaBadge.GetComponentInChildren<UILabel>().text = gachaEnableCount.ToString();
			}
		}
		else
		{
			m_goGachaBadge.SetActive( false );
		}

		if ( null != m_goCorreationBadge )
		{
			// The diagram badge is optional; when present it shows the length of the list
			// GetDiagramQuset(true) returns.
			var list = QuestFunction.GetDiagramQuset( true );
			int _size = list.Length;
			m_goCorreationBadge.SetActive( _size > 0 );
			if ( _size > 0 )
			{
				m_goCorreationBadge.GetComponentInChildren<UILabel>().text = _size.ToString();
			}
		}
	}

	/// <summary>
	/// ショップオープンボタン
	/// </summary>
	public void OnPressShop()
	{
		// The popup is created once from Resources and then reused, with layer 12 applied to it
		// and all its children. Its tweens are reset on each press so they play again.
		if ( null == m_goShopPopupObject )
		{
			m_goShopPopupObject = Instantiate( Resources.Load( "UI/Common/PopupShopCash" ) ) as GameObject;
			Util.SetLayerRecursively( m_goShopPopupObject, 12 );
		}
		m_goShopPopupObject.SetActive( true );
		UITweenReset[] resets = m_goShopPopupObject.GetComponentsInChildren<UITweenReset>();
		foreach ( var refresh in resets )
		{
			refresh.ResetTween( true );
		}
	}

	/// <summary>
	/// ミッション確認
	/// </summary>
	public void OnDispMission()
	{
		// ユーザー名ポップアップの情報引継ぎ
		m_sUserInfoWindow.OnInit();

		// Plays forward every UIPlayTween on the user info button once the detail window is
		// initialised.
		UIPlayTween[] compos = m_sUserInfoButton.GetComponents<UIPlayTween>();
		foreach ( var tween in compos )
		{
			tween.Play( true );
		}
	}

	/// <summary>
	/// Screens without a scene of their own map to eHOME, including the eEQUIP group members other
	/// than mix root, mix and sell. For example, eEQUIPLIST gives eHOME.
	/// </summary>
	static public ESceneID HomeTypeToSceneID( EHomeType home )
	{
		switch ( home )
		{
		case EHomeType.eWORLDMAP:
			return ESceneID.eWORLDMAP;

		case EHomeType.eWHALE:
			return ESceneID.eWHALE;

		case EHomeType.eSHOP:
			return ESceneID.eSHOP;

		case EHomeType.eCORRELATIONDIAGRAM:
			return ESceneID.eCORRELATIONDIAGRAM;

		case EHomeType.eEQUIPMIXROOT:
			return ESceneID.eEQUIPMIXROOT;
		case EHomeType.eEQUIPMIX:
			return ESceneID.eEQUIPMIX;
		case EHomeType.eEQUIPSELL:
			return ESceneID.eEQUIPSELL;
		}

		return ESceneID.eHOME;
	}




	/// <summary>
	/// true ならシングルシーンで実行
	/// </summary>
	[SerializeField]
	public bool m_bSingleMode = false;

	/// <summary>
	/// たらいの色を選べる
	/// </summary>
	public ELampType m_eLampType = ELampType.eNONE;

	/// <summary>
	/// 初期の表示状態
	/// </summary>
	[SerializeField]
	public bool[] m_abDefaultList;

	/// <summary>
	/// 管理しているアニメーションの管理用
	/// </summary>
	public AnimationController[] m_asAnimationCtrl;

	/// <summary>
	/// たらいの球表示
	/// </summary>
	public GameObject[] m_asLampButton;

	/// <summary>
	/// ランチャーの表示状態
	/// </summary>
	public GameObject[] m_asLauncherButton;

	/// <summary>
	/// Disabled while the eMENU part is in and enabled while it is out, and also follows
	/// SetDispObject for eMENU.
	/// </summary>
	public GameObject m_goCollider;

	/// <summary>
	/// チュートリアル用
	/// </summary>
	public GameObject m_goArrowWorld;
	public GameObject m_goArrowEdit;
	public GameObject m_goArrowMix;

	/// <summary>
	/// チュートリアルメッセージウィンドウ
	/// </summary>
	public TutorialMessageWindow m_tutorialWindow;

	/// <summary>
	/// 現在の表示物
	/// </summary>
	public ELauncherItem m_eDispItem = ELauncherItem.eUSERINFO;

	//--------------------------------------------------
	// ランチャーユーザー情報表示
	//--------------------------------------------------

	/// <summary>
	/// クリックイベント
	/// </summary>
	public UIPlayAnimation m_sUserInfoButton;

	/// <summary>
	/// 詳細画面
	/// </summary>
	public Launcher_UserInfoDetail m_sUserInfoWindow;

	// ランチャーから開く
	GameObject m_goShopPopupObject = null;


	/// <summary>
	/// The screen currently shown; null between Out(true) and the end of the next load.
	/// </summary>
	HomeManagerBase m_sCurrentMenu;

	/// <summary>
	/// Set by ChangeScene for the length of one additive load.
	/// </summary>
	bool m_bBusy = false;

	List<APIBase> m_vAPIList = new List<APIBase>();

	GameObject m_goFriendRequestBadge = null;
	GameObject m_goPresentBadge = null;
	GameObject m_goGachaBadge = null;
	GameObject m_goCorreationBadge = null;
}
