/*
 * Handles zoom toggling and drag scaling for one chart view. OnTap flips the zoom state and sets
 * the tween's x and y to the current position, so only depth changes. It then plays the tween and
 * back mask forward or in reverse. m_bZooming blocks further toggles until OnZoomEnd.
 * SetCustomMovement scales scroll drag by zoom depth against the camera, or stops it when drag is
 * off.
 */
using UnityEngine;

public class CorrelationView : MonoBehaviour
{
	public Camera m_camera = null;
	private bool m_enableDrag = true;
	public CorrelationManager.EView m_viewType = CorrelationManager.EView.ePARTY;
	private Vector3 m_offset = Vector3.zero;
	private Vector3 m_default = Vector3.zero;
	private bool m_zoom = false;
	private bool m_bZooming = false;
	public UIScrollView m_scrollView = null;
	public TweenPosition m_zoomTween = null;
	public UILabel		m_labPlayerName = null;
	public AnimationController m_animCtrl = null;
	public TweenAlpha m_backLayerMask = null;
	void Awake()
	{
	}

	void Start()
	{
	}

	public void Init(Camera cam, UIScrollView scrollView)
	{
		m_camera = cam;
		m_scrollView = scrollView;
	}

	public void DragActive(bool enable)
	{
		m_enableDrag = enable;
		SetCustomMovement();
	}

	public bool IsZooming()
	{
		return m_bZooming;
	}

	public void OnPinch(PinchGesture gesture)
	{
		bool request = false;

		// Pinches within ±5 are ignored, and a toggle happens only when the direction differs from
		// the current state; a delta of 8 while zoomed out zooms in.
		if (gesture.Delta > 5)
		{
			//拡大
			request = true;
		}
		else if (gesture.Delta < -5.0f)
		{
			//削減
			request = false;
		}
		else
		{
			return;
		}

		if (m_zoom == request) return;

		//切り替え
		OnTap();
	}

	public void OnTap()
	{
		if (m_bZooming == true)
			return;

		if (m_zoom)
		{
			//ズームアウト
			m_zoom = false;

			// Keeps the tween's own depth values and pins x and y to the current position, so
			// zooming does not move the view sideways.
			Vector3 from = m_zoomTween.from;
			Vector3 to = m_zoomTween.to;
			Vector3 pos = transform.localPosition;
			from.x = pos.x;
			from.y = pos.y;
			to.x = pos.x;
			to.y = pos.y;

			m_zoomTween.from = from;
			m_zoomTween.to = to;

			m_zoomTween.PlayReverse();
			m_zoomTween.ResetToBeginning();

			m_backLayerMask.PlayReverse();

			Sound_Manager.SE.PlaySE(ESEMenuKind.ePINCH_OUT);
		}
		else
		{
			//ズームイン
			m_zoom = true;
			Vector3 from = m_zoomTween.from;
			Vector3 to = m_zoomTween.to;
			Vector3 pos = transform.localPosition;
			from.x = pos.x;
			from.y = pos.y;
			to.x = pos.x;
			to.y = pos.y;
			m_zoomTween.from = from;
			m_zoomTween.to = to;

			m_zoomTween.PlayForward();
			m_zoomTween.ResetToBeginning();

			m_backLayerMask.PlayForward();

			Sound_Manager.SE.PlaySE(ESEMenuKind.ePINCH_IN);
		}

		SetCustomMovement();
		m_bZooming = true;
	}

	public void SetCustomMovement()
	{
		if (m_enableDrag == false)
		{
			m_scrollView.customMovement = new Vector2(0.0f, 0.0f);
		}
		else
		{
			if (m_zoom)
			{
				// Drag scale is one minus the scaled tween depth over camera depth; depth 500,
				// scale 1 and camera z -1000 give 1.5.
				float len = (1.0f - (m_zoomTween.to.z * m_zoomTween.transform.lossyScale.z) / m_camera.transform.position.z);
				m_scrollView.customMovement = new Vector2(len, len);
			}
			else
			{
				float len = (1.0f - (m_zoomTween.from.z * m_zoomTween.transform.lossyScale.z) / m_camera.transform.position.z);
				m_scrollView.customMovement = new Vector2(len, len);
			}
		}
	}

	public void OnZoomEnd()
	{
		m_default = gameObject.transform.position;
		// Clearing the flag lets OnTap accept the next zoom toggle.
		m_bZooming = false;
	}
}
