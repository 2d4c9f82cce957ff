/*
 * Makes Escape act like a click: when the base class's raycast test passes, OnClick is sent to
 * this object's components, with no error if none has it.
 */
using UnityEngine;


/// <summary>
/// ボタンを押したときにエスケープキーも処理したいとき
/// </summary>
public class ButtonEscKey : BaseEscKey {

	override protected void FuncOnEscKeyDown(){
		this.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
