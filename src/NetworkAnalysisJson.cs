/*
 * Parses a JSON response into ResponseData on a worker thread and hands the result back on Unity's
 * main thread. Regist creates a GameObject that survives scene loads, adds this component and
 * calls Exec. Exec marks the object busy and starts ThreadWork. The worker parses the JSON, logs
 * the elapsed time, clears the busy flag and raises a flag. Update polls that flag each frame and
 * invokes the callback once, with the parsed data or with null.
 */
using UnityEngine;
using LitJson;
using System.Threading;
using System;
using System.Diagnostics;

/// <summary>
/// Json解析専用オブジェクト　直列処理
/// </summary>
public class NetworkAnalysisJson : MonoBehaviour {
	//Thread
	private Thread		m_Thread = null;
	//ロックフラグ
	private bool				m_bLock = false;
	//JSON文字列
	private string				m_sContent;
	//コールバック
	private Action< ResponseData >	m_Callback;
	//レスポンスデータ
	private ResponseData		m_sData = null;
	//コールバック実行フラグ
	private bool				m_bSendCallBack = false;
	//速度測定用
	private Stopwatch			m_sStopWatch = new Stopwatch ();
	//==================================================
	//プロパティ
	//==================================================
	public ResponseData Data
	{
		get {
			// m_bLock stays true from Exec until the worker finishes, so Data reads as null during
			// parsing as well as after a failed parse.
			if( m_bLock == true )
			{
				return null;
			}
			return m_sData;
		}
	}
	public bool IsExec
	{
		get { return m_bLock; }
	}
	//==================================================
	//スレッド（ここから）
	//==================================================
	/// <summary>
	/// Json解析　別スレッドやる
	/// </summary>
	public void Exec( string content, Action< ResponseData > callback )
	{
		//解析処理中ロック
		m_bLock = true;
		//文字列格納
		m_sContent = content;
		//コールバック設定
		m_Callback = callback;

		//別スレッド開始
		m_Thread = new Thread( new ThreadStart(ThreadWork) );
		m_Thread.Start();
	}
	/// <summary>
	/// スレッド中断
	/// </summary>
	void OnDestroy ()
	{
		if ( m_Thread != null )
		{
			// If the worker is still running when the object is destroyed, it is aborted and no
			// callback is delivered.
			m_Thread.Abort();
			UnityEngine.Debug.LogWarning( "Abort!!" );
		}
	}

	/// <summary>
	/// 本当の解析
	/// </summary>
	void ThreadWork()
	{
		m_sStopWatch.Start ();
		// If the parse throws, the error is logged and the callback receives null.
		try
		{
			m_sData = JsonMapper.ToObject< ResponseData >( m_sContent );
		}
		catch( Exception e )
		{
			m_sData = null;
			UnityEngine.Debug.LogError( e );
		}
		m_sStopWatch.Stop ();
		long	result = m_sStopWatch.ElapsedMilliseconds;
		UnityEngine.Debug.Log("OPEN = resdata\r\nTime spent :" + result + "msec");
		// The thread reference is cleared before the flags, so an OnDestroy after completion finds
		// no thread to abort.
		m_Thread = null;
		//ロック解除
		m_bLock = false;
		//解析処理ここで終了
		m_bSendCallBack = true;
	}
	//==================================================
	//スレッド終わり
	//==================================================
	/// <summary>
	/// スレッドの居る場合コールバックを実行する
	/// </summary>
	void Update()
	{
		// The callback runs here rather than in ThreadWork, so it executes on the main thread,
		// where Unity APIs may be used.
		if ( m_bSendCallBack )
		{
			if( m_Callback != null )
			{
				m_Callback(m_sData);
				// Clearing the callback makes delivery one-shot.
				m_Callback = null;
			}
			m_bSendCallBack = false;
		}
	}
	/// <summary>
	/// Jsonの解析を外部から呼び出す資格があります。
	/// </summary>
	public static NetworkAnalysisJson Regist( string content, Action<ResponseData> callback = null )
	{
		GameObject	go = new GameObject (); 
		go.name = "AsyncJsonLoader";
		NetworkAnalysisJson	analysis = go.AddComponent<NetworkAnalysisJson> ();
		analysis.Exec (content, callback);
		// Nothing in this class destroys the GameObject after the callback, so it persists across
		// scenes until something else removes it.
		DontDestroyOnLoad (go);
		return analysis;
	}
	
}
