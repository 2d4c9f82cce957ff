using UnityEngine;
using System.Collections.Generic;

public class FollowUIManager : MonoBehaviour
{
	public Camera m_s3DCamera;
	public Camera m_sUICamera;
	
	List<FollowUI> m_vFollowUIList = new List<FollowUI>();
	
	private static FollowUIManager 	sInstance = null;
	
	/// <summary>
	/// Gets the field camera.
	/// </summary>
	/// <value>The field camera.</value>
	public Camera FieldCamera { get { return m_s3DCamera; } }
	
	/// <summary>
	/// Gets the UI camera.
	/// </summary>
	/// <value>The UI camera.</value>
	public Camera UICamera { get { return m_sUICamera; } }
	
	/// <summary>
	/// Creates the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	static public FollowUIManager Instance
	{
		get {
			if( null == sInstance )
			{
				// AddComponent triggers Awake, which stores sInstance before the getter returns.
				new GameObject().AddComponent<FollowUIManager>();
			}
			return sInstance;
		}
	}
	
	/// <summary>
	/// Regist the specified target, ui and ofs.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="ui">User interface.</param>
	/// <param name="ofs">Ofs.</param>
	static public void Regist( GameObject target, GameObject ui, Vector3 ofs, int prio = 0 )
	{
		// Uses sInstance directly rather than Instance, so a manager must already exist before
		// Regist is called. The UI is placed under the UI camera's parent.
		ui.transform.parent = sInstance.UICamera.transform.parent;
		// Reparenting can change the scale, so it is reset to one.
		ui.transform.localScale = Vector3.one;
		FollowUI follower = ui.AddComponent<FollowUI>();
		follower.Init( target, ui, sInstance.FieldCamera, sInstance.UICamera, ofs, prio );
		sInstance.Add( follower );
	}
	
	/// <summary>
	/// Add the specified ui.
	/// </summary>
	/// <param name="ui">User interface.</param>
	public void Add( FollowUI ui )
	{
		m_vFollowUIList.Add( ui );
	}
	
	/// <summary>
	/// Remove the specified index.
	/// </summary>
	/// <param name="index">Index.</param>
	public bool Remove( int index )
	{
		if( 0 > index || index >= m_vFollowUIList.Count )
		{
			// 指定された要素なし
			return false;
		}
		if( null != m_vFollowUIList[index] )
		{
			// The follower's whole GameObject is destroyed, not just the component.
			Destroy( m_vFollowUIList[index].gameObject );
		}
		m_vFollowUIList.RemoveAt( index );
		return true;
	}
	
	/// <summary>
	/// Remove the specified ui.
	/// </summary>
	/// <param name="ui">User interface.</param>
	public void Remove( FollowUI ui )
	{
		// Only unlisted here; the object itself is left alive.
		m_vFollowUIList.Remove( ui );
	}
	
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		if( null == sInstance ) {
			sInstance = this;
		}
		else
		{
			// Only this duplicate component is destroyed. Its GameObject remains.
			Destroy( this );
		}
	}
	
	/// <summary>
	/// Late update this instance.
	/// </summary>
	void LateUpdate()
	{
		// 有効なUIリストがなければ、更新しなくて良い
		if( 0 >= m_vFollowUIList.Count )
		{
			return;
		}
		
		// 削除する要素列挙
		List<int> RemoveList = new List<int>();
		for( int i = 0; i < m_vFollowUIList.Count; i++ )
		{
			// Entries whose follower or target has been destroyed compare equal to null through
			// Unity's overload and are dropped.
			if( null != m_vFollowUIList[i] && null != m_vFollowUIList[i].m_goTargetObject )
			{
				continue;
			}
			RemoveList.Add( i );
		}
		// 削除
		for( int i = RemoveList.Count - 1; 0 <= i; i-- )
		{
			Remove( RemoveList[i] );
		}
		
		// depth設定
		int dep = 0;
		// After sorting, depths are chained: each follower's base is one above the maximum returned
		// by the previous one.
		m_vFollowUIList.Sort( FollowUI.CompareFunc );
		
		for( int i = 0; i < m_vFollowUIList.Count; i++ )
		{
			dep = m_vFollowUIList[i].SetDepth( dep ) + 1; 
		}
	}
}
