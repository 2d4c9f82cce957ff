using System.Collections;
using UnityEngine;

/// <summary>
/// バトル解放 (scene RELEASEBATTLE, between a battle and what follows it): lets the battle's bundles
/// go, then a won battle goes on to the quest's next step, a given-up one back to where the quest
/// was entered from.
/// </summary>
public class ReleaseBattleManager : MonoBehaviour
{
	IEnumerator Start()
	{
		AssetBundleManager.UnloadAll();
		yield return Resources.UnloadUnusedAssets();
		// The change into this scene is still fading in.
		while (SceneChanger.IsExec)
		{
			yield return null;
		}
		if (GameStateManager.IsBattleGiveup)
		{
			GameStateManager.IsBattleGiveup = false;
			QuestManager.SceneChangeToPrev();
		}
		else
		{
			QuestManager.Next();
		}
	}
}
