/*
 * Holds a field map area's start location, background and scroll root.
 */
using UnityEngine;
using Master;


public class FieldMapArea : MonoBehaviour
{
	//最初にいたい場所
	public FieldMap_ObjectBase		m_firstLocation;
	//背景
	public UITexture				m_background;
	//スクロール機能付きオブジェクト
	public GameObject				m_scrollTargets;
}
