/*
 * Plays the opening movie as a chain of OP_n.dat files on a CriManaPlayer and shows its frames
 * through an NGUI widget. Play queues the first four files and starts the movie with BGM. Update
 * appends one more file whenever the player's concatenated count is two behind the queue, up to
 * twelve files, and copies each new frame's material into the widget. Without a Pro license
 * nothing plays, and the status checks report ended and stopped.
 */
using UnityEngine;

public class CriMovie : MonoBehaviour {

    public CriManaPlayer m_criMana;
    private static readonly int scMovieMax = 12;
    public UIWidget m_widget;

    public int   m_movieCount;
	void Awake () {

	}

    void Start()
    {
        if (m_criMana)
        {
            // The movie sound follows the current BGM volume.
            m_criMana.volume = Sound_Manager.BGM.Volume;
        }
        Play();
    }

    public void Play()
    {
        if (Application.HasProLicense())
        {
            m_criMana.SetFile(null, GameDefine.GetAssetFullPath("movie/OP_1.dat"), CriManaPlayer.SetMode.New);
            m_criMana.SetFile(null, GameDefine.GetAssetFullPath("movie/OP_2.dat"), CriManaPlayer.SetMode.Append);
            m_criMana.SetFile(null, GameDefine.GetAssetFullPath("movie/OP_3.dat"), CriManaPlayer.SetMode.Append);
            m_criMana.SetFile(null, GameDefine.GetAssetFullPath("movie/OP_4.dat"), CriManaPlayer.SetMode.Append);

            // Counts the files queued so far; Update compares it with the player's concatenated
            // count.
            m_movieCount = 4;
            m_criMana.Play();
            Sound_Manager.BGM.Play(EBGMKind.eBGM_MOVIE, 0.5f);
        }
    }


    void Update()
    {
        if (m_criMana == null || m_widget == null)
        {
            return;
        }

        if(m_criMana.status == CriManaPlayer.Status.Playing)
        {
            int count = (int)m_criMana.frameInfo.cnt_concatenated_movie;
            Debug.Log("Count : " + count);
            int delta = count - m_movieCount;
            // For example, with four queued and a count of 2, delta is -2, so OP_5 is appended and
            // the queued count becomes 5. Once twelve are queued, no more are added.
            if( (delta == -2) && m_movieCount < scMovieMax)
            {
                ++m_movieCount;
                string strpath = "movie/OP_" + m_movieCount + ".dat";
                m_criMana.SetFile(null,GameDefine.GetAssetFullPath(strpath),CriManaPlayer.SetMode.Append);
                Debug.Log("ADD : " + strpath);
            }
        }

        switch (m_criMana.status)
        {
            case CriManaPlayer.Status.Playing:
            case CriManaPlayer.Status.PlayEnd:
                if (m_criMana.frameUpdated
                    && m_widget.drawCall != null
                    && m_widget.drawCall.dynamicMaterial != null
                    )
                {
                    // Each new frame's shader and properties are copied into the widget's dynamic
                    // material so the widget draws the movie frame. Nothing is copied before NGUI
                    // has created its draw call.
                    m_widget.drawCall.dynamicMaterial.shader = m_criMana.movieMaterial.shader;
                    m_widget.drawCall.dynamicMaterial.CopyPropertiesFromMaterial(m_criMana.movieMaterial);
                }
                break;
        }
    }

    public bool IsPlaying()
    {
        if (Application.HasProLicense())
        {
            var status = m_criMana.GetStatus();
            return (status == CriManaPlayer.Status.Playing);
        }
        return false;
        
    }

    public bool IsEnd()
    {
        if (Application.HasProLicense())
        {
            var status = m_criMana.GetStatus();
            return (status == CriManaPlayer.Status.PlayEnd);
        }
        // Without a Pro license the movie counts as ended, and IsStop likewise reports stopped, so
        // callers waiting on it move on at once.
        return true;
        
    }
    public bool IsStop()
    {
        if (Application.HasProLicense())
        {
            var status = m_criMana.GetStatus();
            return (status == CriManaPlayer.Status.Stop);
        }
        return true;
        
    }

    public void StopMovie()
    {
        if (Application.HasProLicense())
        {
            m_criMana.Stop();
        }
        
    }

}
