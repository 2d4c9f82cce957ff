/*
 * At startup it sends the user login request and attaches a MasterDataLoader. It then yields each
 * frame until loading has finished and no network request is running, and finally requests the
 * download scene.
 */
using UnityEngine;
using System.Collections;

public class LoginManager : MonoBehaviour
{
	// Use this for initialization
	IEnumerator Start()
	{
		// リクエストの出し忘れを防止したかったので、初期化時に送るようにしました。
		NetworkManager.UserLogin( null );

		MasterDataLoader loader = this.gameObject.AddComponent<MasterDataLoader>();
		while( !loader.IsFinished || NetworkManager.IsExec() )
		{
			yield return true;
		}

		SceneChanger.Request( ESceneID.eDOWNLOAD,false );
	}
}
