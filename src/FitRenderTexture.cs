/*
 * Every frame copies the screen's pixel size onto the sibling UITexture, so resolution or window
 * changes are followed without any event.
 */
using UnityEngine;

/// <summary>
/// アタッチしたUITextureのWidth/Heightをモニターサイズに合わせる。
/// SDバウンディングボックスサイズの倍数にすると、enable-> disableor時の座標バグを防ぐ
/// <u>基本的に全画面を覆うRenderTexture、UITextureに使う専用スクリプトなので、他のUITexgureには絶対に付けないこと！</u>
/// </summary>
public class FitRenderTexture : MonoBehaviour {

	void Update () {

		int w = Screen.width;
		int h = Screen.height;
		UITexture texture = GetComponent<UITexture>();
		texture.width = w;
		texture.height = h;
	
	}
}
