/*
 * Keeps one shared frame-time source that measures each frame's duration from the real-time clock,
 * so it ignores Time.timeScale. The first read of Instance builds a GameObject carrying this
 * component, and its Awake stores itself as the shared instance. Any later copy removes only its
 * own component. DeltaTime is zero until the first Update runs, and after that it holds the time
 * between the last two Updates.
 */
using UnityEngine;

public class BattleFixedTime : MonoBehaviour
{
	public static BattleFixedTime Instance
	{
		get
		{
			// AddComponent runs Awake straight away, and Awake fills sInstance, so the return
			// below returns the new component and not null.
			if( null == sInstance )
			{
				GameObject objInst = new GameObject();
				objInst.name = "BattleFixedTime";
				objInst.AddComponent<BattleFixedTime>();
			}
			return sInstance;
		}
	}

	private static BattleFixedTime	sInstance = null;
	private float					m_lastTime;
	public float					m_deltaTime;

	//==============================================================================
	public float DeltaTime
	{
		get
		{
			return m_deltaTime;
		}
	}
	
	//==============================================================================
	// Monobehaviour
	//==============================================================================
	//==============================================================================
	void Awake()
	{
		if( null == sInstance )
		{
			sInstance = this;
		}
		else
		{
			// Only this component is destroyed, not its GameObject, so the first instance stays
			// the only one that feeds DeltaTime.
			Destroy( this );
		}
	}

	//==============================================================================
	void Start ()
	{
		m_lastTime	= Time.realtimeSinceStartup;
	}
	
	//==============================================================================
	void Update ()
	{
		// The first Update measures from Start, and every later one from the previous Update.
		m_deltaTime	= Time.realtimeSinceStartup - m_lastTime;
		m_lastTime	= Time.realtimeSinceStartup;
	}
}
