/*
 * Logs close and finish events, hides the object on finish, and replays every child UITweener
 * forward each time the object is enabled.
 */
using UnityEngine;
using Master;

public class CashShopManager : MonoBehaviour 
{
	
	public void OnClose()
	{
		Debug.Log( "Close" );
	}
	
	public void OnFinished()
	{
		Debug.Log( "Finish" );
		
		gameObject.SetActive( false );
	}
	
	
	public void OnEnable()
	{
		UITweener[] array = gameObject.GetComponentsInChildren<UITweener>();
		
		for( int i = 0; i < array.Length; i++ )
		{
			array[i].Play( true );
			
			Debug.Log( array[i].name );
		}
	}
}
