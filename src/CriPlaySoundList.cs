/*
 * Plays menu sounds by list index and keeps the GameObject returned for each index. Replaying an
 * index first destroys the previous object, and Stop can end a sound early.
 */
using UnityEngine;
using System.Collections.Generic;

public class CriPlaySoundList : MonoBehaviour {

    public List<ESEMenuKind> m_soundList = new List<ESEMenuKind>();
    List<GameObject>  m_objectList = new List<GameObject>();

	void Awake () {
        SyncSize();
	}
	
	private void SyncSize()
    {
        // Pads the object list with nulls to match the sound list; it never shrinks.
        int diff = m_soundList.Count - m_objectList.Count;
        if(diff > 0)
        {
            m_objectList.AddRange(new GameObject[diff]);
        }
    }

    public void Play(int index)
    {
        if (index >= m_soundList.Count)
        {
            Debug.Log("sound_list_warning");
            return;
        }
        SyncSize();
        Stop(index);
        m_objectList[index] = Sound_Manager.SE.PlaySE(m_soundList[index]);
    }

    public void Stop(int index)
    {
        // The entry is not cleared, but a destroyed object compares equal to null afterwards, so a
        // later Stop skips it.
        if (m_objectList[index] == null) return;

        Destroy(m_objectList[index]);
    }


    public void Change(int index,ESEMenuKind kind)
    {
        if(index >= m_soundList.Count)
        {
            return;
        }

        // Only changes what the next Play uses; a sound already playing at that index continues.
        m_soundList[index] = kind;
    }

}
