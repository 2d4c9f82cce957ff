/*
 * Shrinks the object on screens with a larger height-to-width ratio, keeping its z scale.
 */
using UnityEngine;

public class QuestResultBookResizer : MonoBehaviour {

	void Start () {

		float aspect = (float)Screen.height / (float)Screen.width;

		float ax = 1.0f;
		float ay = 1.0f;
		// For example, 640/1136 ≈ 0.56 keeps full size, while 768/1024 = 0.75 gives 0.8 by 0.9.
		if ( aspect <= 0.63f )
		{
			ax = 1.0f;
			ay = 1.0f;
		}else if(aspect <= 0.65f){
			ax = 1.0f;
			ay = 1.0f;
		}else if(aspect <= 0.70f){
			ax = 0.9f;
			ay = 0.9f;
		}else{
			ax = 0.8f;
			ay = 0.9f;
		}

		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(ax, ay, s.z);
	}
}
