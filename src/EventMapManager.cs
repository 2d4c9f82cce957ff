/*
 * Extends FieldMapManager for event areas. Before running the base Start coroutine, it shows the
 * first item of the area's current event status with the owned count, and sets the map name label
 * from the area info for m_worldId.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventMapManager : FieldMapManager
{
	public GameObject m_eventItemRoot;
	public UITexture m_eventItemIcon;
	public UILabel m_eventItemNum;

	public UILabel m_eventMapName;
	
	private new void Awake()
	{
		base.Awake ();
	}

	//最初の部品が張り付き終わってから
	private new IEnumerator Start()
	{
		int eventItem = 0;
		if( GameStateManager.EventData != null ){
			var eventStatus = GameStateManager.EventData.GetAreaEventStatus(GameStateManager.GetServerNow(), m_worldId);
			if( eventStatus != null ){
				if( eventStatus.item != null ){
					if( eventStatus.item.Length > 0 ){
						eventItem = eventStatus.item[0].cn;
					}
				}
			}
		}
		SetEventItem (eventItem);

		//イベント名可変用
		var areaInfo = WorldDictionary.FindArea(m_worldId);
		if (null != areaInfo && null != m_eventMapName) {
			m_eventMapName.text = areaInfo.info.name;
		}

		//基底クラスのスタートを呼ぶ
		yield return StartCoroutine (base.Start ());
	}

	void SetEventItem(int eventItemCn){
		Master.ItemInfo itemInfo = MasterData.Item.Find (eventItemCn);
		// A cn of 0, used when there is no event data or item, hides the item widgets.
		if( itemInfo == null || eventItemCn <= 0 ){
			m_eventItemRoot.SetActive(false);
			return;
		}
		int hasCount = GameStateManager.Inventory.GetItemCount (eventItemCn);

		string path = GameStateManager.GetItemIconTexturePath (itemInfo.GetIconCn(), false);
		AttachAssetBundleTexture.Set (m_eventItemIcon, path);
		
		m_eventItemNum.text = hasCount.ToString();
		m_eventItemRoot.SetActive (true);
	}
}
