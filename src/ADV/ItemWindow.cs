/*
 * Shows an item picture in a tweened popup. Open loads a texture chosen by kind and id, then plays
 * the forward tween; Close plays the tween in reverse. OnFinished runs when a tween ends, or at
 * once when skipping. It sets IsFinished and hides the object only after a close.
 */
using UnityEngine;

namespace ADV
{
	public class ItemWindow : MonoBehaviour 
	{
		public enum EKind
		{
			eITEM,
			eEQUIP,
			eOTHER
		}

		public UITweenReset m_sReseter;
		public UITexture m_sTexture;

		private bool m_bReverse = false;

		private bool m_bIsFinished = true;
		public bool IsFinished{
			get{
				return m_bIsFinished;
			}
		}

		public void Open(int itemID, int kind,bool skip=false){
			EKind ekind = (EKind)kind;
			string url = string.Empty;
			switch(ekind){
			// Items and others pad the id to four digits and equipment to five, so id 12 gives
			// adv_item_0012 or adv_equip_00012; an unknown kind leaves the path empty.
			case EKind.eITEM	: url = "adv/item/adv_item_" + itemID.ToString("D4");  break;
			case EKind.eEQUIP	: url = "adv/item/adv_equip_" + itemID.ToString("D5"); break;
			case EKind.eOTHER	: url = "adv/item/adv_other_" + itemID.ToString("D4"); break;
			}
			gameObject.SetActive(true);

			AttachAssetBundleTexture.Set(m_sTexture,url);

			//アニメスキップチェック
			if(!skip)
			{
				m_sReseter.ResetTweenForward();
				m_bReverse = false;
				m_bIsFinished = false;

				//効果音を鳴らす
				Sound_Manager.SE.PlaySE(ESEMenuKind.eWINDOW_OPEN,false);
			}
			else
			{
				OnFinished();
			}
		}
		
		//閉じる
		public void Close(bool skip=false){
			m_bReverse = true;
			m_bIsFinished = false;
			if(!skip)
			{
				//効果音を鳴らす
				Sound_Manager.SE.PlaySE(ESEMenuKind.eWINDOW_CLOSE,false);
				
				m_sReseter.ResetTweenReverse();
			}
			else
			{
				OnFinished();
			}
		}

		//tween終了時に呼ばれる。
		public void OnFinished()
		{
			m_bIsFinished = true;
			if(m_bReverse)
			{
				m_bReverse = false;
				gameObject.SetActive(false);
			}
			m_bReverse = false;
		}
	}
}
