/*
 * Parents visual effects under one of five anchor transforms found at wake-up, and clears them one
 * anchor at a time. Set moves an effect onto the render camera's layer, parents it to the anchor
 * picked by EPosition and applies a local offset. Delete destroys every child of one anchor.
 */
using UnityEngine;

namespace ADV
{
	public class EffectManager : MonoBehaviour {
		private Camera m_sCamera;
		private Transform[] m_atParentList = new Transform[5];

		void Awake()
		{
			m_sCamera = GetComponentInChildren<Camera>();
			//５カ所分の親を取得する。
			for (int i = 0; i < m_atParentList.Length; i++)
			{
				m_atParentList[i] = Util.FindOfName(transform, "Position" + i.ToString("D2"));
			}
		}

		public void Set(GameObject effect, EPosition pos, Vector3 ofs)
		{
			effect.layer = m_sCamera.gameObject.layer;
			effect.transform.parent = m_atParentList[(int)pos];
			effect.transform.localPosition = ofs;
		}

		public void Delete(EPosition pos)
		{
			int len = m_atParentList[(int)pos].childCount;
			GameObject[] list = new GameObject[len];
			for (int i = 0; i < len; i++)
			{
				Transform childnum = m_atParentList[(int)pos].GetChild(i);
				list[i] = childnum.gameObject;
			}
			for (int i = 0; i < len; i++)
			{
				GameObject.Destroy(list[i]);
			}
		}
	}
}
