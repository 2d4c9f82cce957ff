/*
 * Base for the nodes of a correlation view: the character icons and the arrows between them. Init
 * keeps the manager and shows or hides the object. Subclasses override Init, StartAnimation and
 * GetMoveTarget, whose defaults do nothing and return this object. GetViewType reads the view type
 * from the nearest ancestor CorrelationView and caches it, with eMAX meaning it has not been
 * looked up yet.
 */
using UnityEngine;
using System.Collections;

public abstract class CorrelationBase : MonoBehaviour
{
	public enum EType
	{
		eICON,
		eARROW,

		eMAX
	}

	public enum EOpenLevel
	{
		eHIDDEN,
		eSILHOUETTE,
		eOPEN,
	}

	public int m_correlationId = 0;//!< キャラクタID

	protected CorrelationManager m_manager;//!< 管理クラス
	
	/// <summary>
	/// アイコンの種類を取得
	/// </summary>
	/// <returns>種類</returns>
	public abstract EType GetIconType();

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="active">有効フラグ</param>
	/// <param name="level">開放レベル</param>
	public virtual void Init(bool active, CorrelationManager manager, int level, string text = "", int color = 0)
	{
		m_manager = manager;
		gameObject.SetActive(active);
	}

	/// <summary>
	/// アニメ開始
	/// </summary>
	public virtual IEnumerator StartAnimation()
	{
		yield break;
	}

	private CorrelationManager.EView m_ViewType = CorrelationManager.EView.eMAX;//!< ビュータイプ

	/// <summary>
	/// ビュータイプを取得
	/// </summary>
	/// <returns>ビュータイプ</returns>
	public CorrelationManager.EView GetViewType()
	{
		// 取得済みならそちらを返す
		if (m_ViewType != CorrelationManager.EView.eMAX)
		{
			return m_ViewType;
		}

		// Needs a CorrelationView on some ancestor; the search starts at the parent, not at this
		// object.
		CorrelationView view = this.FindParentComponent<CorrelationView>(gameObject);

		m_ViewType = view.m_viewType;

		return m_ViewType;
	}

	/// <summary>
	/// 移動アニメを行うGameObject
	/// </summary>
	/// <returns>GameObject</returns>
	public virtual GameObject GetMoveTarget()
	{
		return gameObject;
	}

//-------------------------------------
//
// private
//
//-------------------------------------
	/// <summary>
	/// 親の中から指定したコンポーネントを探す
	/// </summary>
	/// <param name="obj">起点GameObject</param>
	/// <returns>対象、居なかったらnull</returns>
	private TComponent FindParentComponent<TComponent>(GameObject obj) where TComponent : Component
	{
		// 親がいない場合は見つからない
		if (obj.transform.parent == null)
		{
			return null;
		}
		// Checks only the parent here and recurses upward, so the nearest ancestor with the
		// component wins; the result is null once the root is passed.
		TComponent component = obj.transform.parent.GetComponent<TComponent>();

		// 自分の親以下から探す
		if (component == null)
		{
			return FindParentComponent<TComponent>(obj.transform.parent.gameObject);
		}

		return component;
	}
}
