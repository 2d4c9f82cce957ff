/*
 * Pauses background music while this object exists, and on destroy resumes it if the manager
 * remains and music is still suspended.
 */
using UnityEngine;

public class Sound_Jingle : MonoBehaviour {

    private void Awake()
    {
        Sound_Manager.BGM.Suspend();
    }

    private void OnDestroy()
    {
        if(Sound_Manager.IsInstance == true)
        {
            if(Sound_Manager.BGM.IsSuspended == true)
            {
                Sound_Manager.BGM.Resume();
            }
        }
    }
}
