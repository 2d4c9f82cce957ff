/*
 * Loading-screen script that stops the BGM and shows a random tip, changing it every three
 * seconds. The static helpers rename each file under a folder below Application.dataPath, adding
 * or stripping a .deactive suffix.
 */
using UnityEngine;
using System.IO;

public class LoadAssetManager : MonoBehaviour {

	public UILabel m_sTips;
	
	private int m_iTextCount;

/* ============================================================= */

	private static void DeactiveFolader( string path )
	{
		string p = Path.Combine( Application.dataPath, path );
		string[] list = Directory.GetFiles( p, "*", SearchOption.AllDirectories );
		foreach( string f in list ) {
			Directory.Move( f, f+".deactive" );
		}
	}
	
/* ============================================================= */
	private static void ActiveFolader( string path )
	{
		string p = Path.Combine( Application.dataPath, path );
		string[] list = Directory.GetFiles( p, "*", SearchOption.AllDirectories );
		foreach( string f in list ) {
			// Replace strips the text wherever it occurs, and the file is moved only when its name
			// changed.
			string a = f.Replace( ".deactive", string.Empty );
			if( 0 != a.CompareTo( f ) ) {
				Directory.Move( f, a );
			}
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		m_iTextCount = TextManager.Count( ETextType.tips );
		Sound_Manager.BGM.Stop( 0.5f );
		ChangeTips();
		InvokeRepeating( "ChangeTips", 3, 3 );
	}
	
	private void ChangeTips()
	{
		if( isActiveAndEnabled ) {
			// Integer Range excludes the maximum, so the index runs from 0 to count minus one.
			m_sTips.text = TextManager.Get( ETextType.tips, Random.Range( 0, m_iTextCount ) );
		}
	}

}
