using UnityEngine;

/// <summary>
/// オブジェクトを非アクティブにする.
/// </summary>
public class ObjectInactive : MonoBehaviour {

	/// <summary>START.</summary>
	void Start () {
	}
	
	/// <summary>UPDATE.</summary>
	void Update () {
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	public void SetInactive() {
		// Intended as a message or event target for hiding the object.
		this.gameObject.SetActive( false );
	}
}
