/*
 * Sets up CRI audio and plays sound effects and BGM through CriAtomSource components. Awake
 * destroys the object when Application.HasProLicense is false. Otherwise it builds the CRI library
 * objects from Resources under itself and keeps itself across scene loads. Start then adds the BGM
 * source and six voice sources to the AtomSource child. Sound effects go to the first idle source
 * in m_seSource, while BGM is a cue sheet loaded by name and replaced on each load.
 */
using UnityEngine;
using System.Collections.Generic;

public class CriManager : MonoBehaviour {

    public GameObject   m_atomSourceObj;
    public List<CriAtomSource> m_seSource;
    public CriAtomSource m_bgmSource;
    private CriAtomSource[] m_voSource = new CriAtomSource[6];
    public CriAtomEx.CueInfo[] m_seCueInfoList;
    public CriAtomEx.CueInfo m_info;
    public List<string> m_seCueNameList = new List<string>();
    public string m_SeSheetName = "SE";
    public CriAtomSource.Status m_status;

    public int csSoundMax = 30;

    

    public bool m_isDebugLog;

	// Use this for initialization
	void Awake (){


        if (!(Application.HasProLicense()))
        {
            Destroy(gameObject);
        }
        else
        {

            // Each prefab is created from the CRI folder in Resources and parented under this
            // object, so it lives as long as the manager does.
            GameObject obj = Instantiate(Resources.Load<GameObject>("CRI/CriWareLibraryInitializer"));
            obj.name = "CriWareLibraryInitializer";
            obj.transform.parent = this.gameObject.transform;

            obj = Instantiate(Resources.Load<GameObject>("CRI/CRIAtom"));
            obj.name = "CriAtom";
            obj.transform.parent = this.gameObject.transform;

            obj = Instantiate(Resources.Load<GameObject>("CRI/CriWareErrorHandler"));
            obj.name = "CriWareErrorHandler";
            obj.transform.parent = this.gameObject.transform;

            obj = Instantiate(Resources.Load<GameObject>("CRI/AtomSource"));
            obj.name = "AtomSource";
            obj.transform.parent = this.gameObject.transform;
            // Start adds the BGM and voice sources to this object.
            m_atomSourceObj = obj;

            DontDestroyOnLoad(this.gameObject);
        }
	}

    void Start()
    {
        m_bgmSource = m_atomSourceObj.AddComponent<CriAtomSource>();
        for (int i = 0; i < m_voSource.Length; ++i)
        {
            m_voSource[i] = m_atomSourceObj.AddComponent<CriAtomSource>();
        }
    }

	// Update is called once per frame
	void Update () {
	}

    public void LoadSE()
    {
    }

    public void PlaySE(int index,bool loop)
    {
        foreach (CriAtomSource criSource in m_seSource)
        {
            // Takes the first source that is neither playing nor preparing; when every source is
            // busy, the effect is dropped.
            if (criSource.status != CriAtomSource.Status.Playing && criSource.status != CriAtomSource.Status.Prep)
            {
                criSource.loop = loop;
                criSource.Play(index);
                break;
            }
        }
    }

    public void PlaySE(int index)
    {
        PlaySE(index, false);
    }
    
    public void StopSE()
    {
        foreach(CriAtomSource source in m_seSource)
        {
            source.Stop();
        }
    }


    
    public void SetSeVolume(float volume)
    {
        foreach (CriAtomSource source in m_seSource)
        {
            // Only sources whose volume changes are touched, and those also have 3D positioning
            // turned off.
            if (volume != source.volume)
            {
                source.volume = volume;
                source.use3dPositioning = false;
            }
        }
    }

    public void PauseSe(bool sw)
    {
        foreach (CriAtomSource source in m_seSource)
        {
            source.Pause(sw);
        }
    }


    public void LoadBGM(int index)
    {
        // The index is zero-padded to three digits, so 7 becomes BGM_007.
        string str = "BGM_" + string.Format("{0:D3}", index);
        LoadBGM(str);
    }

    public void LoadBGM(string str)
    {
        // Any loaded sheet is unpaused, stopped and removed before the new one is added, so only
        // one BGM cue sheet stays registered.
        if (m_bgmSource.cueSheet != string.Empty)
        {
            m_bgmSource.Pause(false);
            m_bgmSource.Stop();
            CriAtom.RemoveCueSheet(m_bgmSource.cueSheet);
            m_bgmSource.cueSheet = string.Empty;
            m_bgmSource.cueName = string.Empty;
        }


        string acbFile = str + ".acb";
        string awbFile = str + ".awb";
        // The acb and awb files share the base name, which also serves as both the cue sheet name
        // and the cue name.
        CriAtom.AddCueSheet(str, acbFile, awbFile, null);
        m_bgmSource.cueSheet = str;
        m_bgmSource.cueName = str;
    }
    //「BGMを再生」　を行う関数
    public void PlayBgm(int index)
    {
        LoadBGM(index);
        m_bgmSource.loop = true;
        // Loops and plays cue ID 0 of the freshly loaded sheet.
        m_bgmSource.Play(0);
    }
    public void StopBGM()
    {
        m_bgmSource.Stop();
    }
}
