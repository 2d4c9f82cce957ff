/*
 * Lets the player spin the equip-menu character by dragging across this object's collider, and
 * plays the victory motion on a double tap. Each frame, Update calls CheckTouch. CheckTouch
 * raycasts from the first touch through m_camera and acts only when the hit collider is this
 * object's own. The rotation is applied to m_obj, not to this object.
 */
using UnityEngine;

public class EquipMenuCharaRotate : MonoBehaviour{

	private bool	m_touchFlg	= false;
	private float	m_touchCount	= 0.0f;

	public GameObject	m_obj;
	public Camera		m_camera;

	private Ray		m_ray;
	private RaycastHit	m_hit;

	private float		m_angle;
	private float		m_distance;
	private float		m_basePosi;
	private float		m_nowPosi;
	private float		m_timer = 0.0f;

	public CharaModel	m_model;

	private void Start () {
		m_angle = 0.0f;
		m_distance = 0.0f;
		m_nowPosi = 0.0f;
	}

	private void CheckTouch(){
		if( !( 0 < Input.touchCount ) ){
			return;
		}
		
		// タッチされた
		Touch tc = Input.GetTouch(0);
		
		//レイの作成
		m_ray = m_camera.ScreenPointToRay(Input.touches[0].position);
		Physics.Raycast( m_ray.origin, m_ray.direction, out m_hit, Mathf.Infinity );
		
		m_angle = 0.0f;
		
		if( m_hit.collider == gameObject.collider ){
			// ダブルタップ
			if( tc.tapCount == 2 && tc.phase == TouchPhase.Began ){
				
				//勝利モーション再生
				m_model.SetMotion( CharaModel.ECharaMotion.eWINNER, true, 0.0f );
				
			}else if( Input.touchCount == 2 ){
				
			}else if( Input.touchCount == 1 && tc.phase == TouchPhase.Moved  ){

				// Drag deltas within ±1 on x leave m_angle at 0, so small jitter does not turn the
				// model. Otherwise the sign is flipped: deltaPosition.x = 5 turns m_obj by -5
				// degrees about Y.
				if( Input.touches[0].deltaPosition.x > 1 ){
					m_angle = 1.0f * -Input.touches[0].deltaPosition.x;
				}else if( Input.touches[0].deltaPosition.x < -1 ){
					m_angle = 1.0f * -Input.touches[0].deltaPosition.x;
				}
				m_obj.transform.Rotate( 0, m_angle , 0 );
			}
			
		}
	}
	
	private void Update () {
		CheckTouch();	
	}
}
