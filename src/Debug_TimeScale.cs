using UnityEngine;

public class Debug_TimeScale : MonoBehaviour
{
	public float m_fScale = 1;

	void OnGUI()
	{
		m_fScale = GUI.HorizontalSlider( new Rect( 10, 50, 300, 10 ), m_fScale, 0f, 10f );
		GUI.Label( new Rect( 10, 60, 300, 50 ), "TimeScale = " + m_fScale );

		// Written on every OnGUI call, so any other change to timeScale is overwritten while this
		// is active; 0 pauses the game.
		Time.timeScale = m_fScale;
	}
	
	// Use this for initialization
	void Start()
	{	
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
