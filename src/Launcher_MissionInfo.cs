using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One mission list of the launcher's mission window: the open missions of its kinds (all kinds
/// when none is set) with their progress, cleared ones first. The badge counts the cleared
/// missions whose reward waits; claiming one sends it to the server and runs the result
/// sequence.
/// </summary>
public class Launcher_MissionInfo : MonoBehaviour
{
	public EMissionType[]			m_aeType;				// 表示する種類 (空なら全部)
	public UIGrid					m_sGrid;
	public UIScrollView				m_sScroll;
	public GameObject				m_goListItemPrefab;
	public GameObject				m_goEmpty;				// ミッションがない時の表示
	public Launcher_MissionDetail	m_sDetail;
	public Launcher_MissionResult	m_sResult;

	private List<Launcher_MissionInfoListItem>	m_vList = new List<Launcher_MissionInfoListItem>();
	private int									m_iBadgeNum = 0;

	/// <summary>
	/// Cleared missions whose reward has not been received.
	/// </summary>
	public int BadgeNum { get { return m_iBadgeNum; } }

	/// <summary>
	/// Back to the list's first state: nothing selected, at the top.
	/// </summary>
	public void Reset()
	{
		foreach( Launcher_MissionInfoListItem item in m_vList )
		{
			item.SetSelectionState( false );
		}
		m_sScroll.ResetPosition();
	}

	private bool IsTarget( Master.MissionInfo master )
	{
		if( m_aeType.Length <= 0 )
		{
			return true;
		}
		foreach( EMissionType type in m_aeType )
		{
			if( (int)type == master.type )
			{
				return true;
			}
		}
		return false;
	}

	public void CreateList()
	{
		m_iBadgeNum = 0;
		int index = 0;
		foreach( Master.MissionInfo master in MasterData.Mission.list )
		{
			if( !IsTarget( master ) || ( 0 < master.unlock && !UnlockManager.IsUnlock( master.unlock ) ) )
			{
				continue;
			}
			MissionClearInfo progress = ( GameStateManager.Mission != null ) ? GameStateManager.Mission.Find( master.cn ) : null;
			// A received reward takes the mission off the list.
			if( progress != null && 0 < progress.reward_get )
			{
				continue;
			}
			if( progress != null && 0 < progress.clear_count )
			{
				m_iBadgeNum++;
			}

			Launcher_MissionInfoListItem item;
			if( index < m_vList.Count )
			{
				item = m_vList[index];
			}
			else
			{
				GameObject obj = Util.InstantiateInChildren( m_goListItemPrefab, m_sGrid.transform );
				item = obj.GetComponent<Launcher_MissionInfoListItem>();
				m_vList.Add( item );
			}
			index++;
			item.gameObject.SetActive( true );
			item.SetSelectionState( false );
			item.Init( this, master, progress );
		}
		for( int i = index; i < m_vList.Count; i++ )
		{
			m_vList[i].gameObject.SetActive( false );
		}
		m_goEmpty.SetActive( index <= 0 );
		// The rows name themselves so that this order puts cleared ones first.
		m_sGrid.sorting = UIGrid.Sorting.Alphabetic;
		m_sGrid.Reposition();
	}

	/// <summary>
	/// 報酬受け取り (a row's get button).
	/// </summary>
	public void OnGetBonus( Launcher_MissionInfoListItem item )
	{
		Master.MissionInfo master = item.Master;
		item.m_sGetButton.isEnabled = false;
		NetworkManager.MissionAccomplish( master.cn, ( EAction result ) =>
		{
			if( result != EAction.ePROGRESS )
			{
				return;
			}
			m_sResult.Init( master );
			CreateList();
			LauncherManager launcher = FindObjectOfType<LauncherManager>();
			if( launcher != null )
			{
				launcher.UpdateInfo();
			}
		} );
	}

	/// <summary>
	/// 詳細 (a row's detail button).
	/// </summary>
	public void DispDetail( Launcher_MissionInfoListItem item )
	{
		foreach( Launcher_MissionInfoListItem one in m_vList )
		{
			one.SetSelectionState( one == item );
		}
		MissionClearInfo progress = ( GameStateManager.Mission != null ) ? GameStateManager.Mission.Find( item.Master.cn ) : null;
		m_sDetail.Init( item.Master, progress );
	}
}
