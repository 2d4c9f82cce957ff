/*
 * Lets other code or UI events play any menu sound through Sound_Manager.
 */
using UnityEngine;

public class CriPlaySoundCustom : MonoBehaviour {

    public void PlaySE(ESEMenuKind seKind)
    {
        Sound_Manager.SE.PlaySE(seKind);

    }



}
