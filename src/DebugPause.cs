/*
 * Draws a debug button with immediate-mode GUI that calls Pauser.Pause when pressed, scaled by
 * screen width relative to 960 pixels.
 */
using UnityEngine;

public class DebugPause : MonoBehaviour
{
	/**
	 * GUI表示
	 */
	void OnGUI()
	{
		// Scaling is never below 1, so on narrower screens the button keeps its base size.
		float scaleX	= (float)UnityEngine.Screen.width / 960;
		if( 1 > scaleX ) scaleX = 1;
		
		float width = 50 * scaleX;
		float height = 100 * scaleX;
		float margin = 10 * scaleX;
		
		float top = 0;
		if( GUI.Button( new Rect( top, 100, height, width ), "Enemy Dead" ) )
		{
			Pauser.Pause();
		}
	}
}
