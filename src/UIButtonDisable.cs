/*
 * Turns off this object's UIButton, then disables and destroys its TweenColor component.
 */
using UnityEngine;

public class UIButtonDisable : MonoBehaviour
{
	public void DisableButtonScript()
	{
		UIButton uibt = this.GetComponent<UIButton>();
		uibt.enabled = false;

		TweenColor tweencol = this.GetComponent<TweenColor>();
		tweencol.enabled = false;
		Destroy( tweencol );
	}
}
