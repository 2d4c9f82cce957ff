/*
 * Each frame, a press of Escape calls the overridable FuncOnEscKeyDown hook, but only when a ray
 * from m_castCamera through this object's on-screen position hits this object's own collider
 * first. Subclasses supply the reaction.
 */
using UnityEngine;

public class BaseEscKey : MonoBehaviour {
	public Camera m_castCamera;
	
	// Update is called once per frame
	void Update () {
		if( Input.GetKeyDown( KeyCode.Escape ) &&
			IsThisObjRaycastHit() ) {
			FuncOnEscKeyDown();
		}
	}
	
	/// <summary>
	/// Does nothing here; subclasses override it to decide what Escape does.
	/// </summary>
	virtual protected void FuncOnEscKeyDown(){
		
	}
	
	private bool IsThisObjRaycastHit()
	{
		if( null == m_castCamera){
			return false;
		}
		Debug.Log("Start HitTest!!");
		bool isRet = false;
		// Projects the object's pivot to pixel coordinates. A pivot outside the screen rectangle
		// returns false before any raycast is made.
		Vector3 ScreenPos = m_castCamera.WorldToScreenPoint(this.gameObject.transform.position);
		Debug.Log("ScreenPos X = "+ScreenPos.x.ToString("F4")+"  Y = "+ScreenPos.y.ToString("F4")+"  Z = "+ScreenPos.z.ToString("F4"));
		if(ScreenPos.x < 0 ||
			ScreenPos.x >= Screen.width ||
			ScreenPos.y < 0 ||
			ScreenPos.y >= Screen.height){
			return false;
		}
		
		Ray ray = m_castCamera.ScreenPointToRay(ScreenPos);
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit)){
			Debug.Log("HitObj = "+hit.collider.gameObject.name);
			// Only the nearest hit counts, so a collider on a child, or one in front of this
			// object, gives false.
			if(hit.collider.gameObject == this.gameObject){
				Debug.Log("HitTestRaycast SameObj!!");
				isRet = true;
			}
	    }
		return isRet;
	}

}
