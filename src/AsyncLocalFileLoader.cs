using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Reads local files off the main thread and hands each text to its callback on a later frame of
/// the engine. Every registered read calls back once: with string.Empty when the file can't be
/// read.
/// </summary>
public class AsyncLocalFileLoader : MonoBehaviour
{
	class Job
	{
		public Task<string> m_task;
		public Action<string> m_callback;
	}

	static AsyncLocalFileLoader m_sInstance;
	static readonly List<Job> m_vJob = new List<Job>();

	/// <summary>
	/// Starts reading the file. The files are plain, so decode names no decoding.
	/// </summary>
	public static void Regist( string path, bool decode, Action<string> callback )
	{
		if( m_sInstance == null )
		{
			GameObject go = new GameObject( "AsyncLocalFileLoader" );
			DontDestroyOnLoad( go );
			m_sInstance = go.AddComponent<AsyncLocalFileLoader>();
		}

		Job job = new Job();
		job.m_callback = callback;
		job.m_task = Task.Run( () => FileManager.LoadFromLocal( path, string.Empty ) );
		lock( m_vJob )
		{
			m_vJob.Add( job );
		}
	}

	void Update()
	{
		List<Job> done = new List<Job>();
		lock( m_vJob )
		{
			done.AddRange( m_vJob.FindAll( x => x.m_task.IsCompleted ) );
			m_vJob.RemoveAll( done.Contains );	// those taken only: a read may end between the two
		}

		foreach( Job job in done )
		{
			if( job.m_task.IsFaulted )
			{
				Debug.LogWarning( "ファイルを読めませんでした\r\n" + job.m_task.Exception.InnerException.Message );
			}
			job.m_callback( job.m_task.IsCompletedSuccessfully ? job.m_task.Result : string.Empty );
		}
	}
}
