// Stand-in for CRI Sofdec (CriManaPlayer), the movie middleware. Written from the scripts' calls:
// it keeps the queue of movie files, the volume and the playback status. It decodes and shows
// nothing (no frame is ever updated): each file "plays" for PartLength seconds of the engine's
// frames, the files one after another, and after the last one the status is PlayEnd.
using System.Collections.Generic;
using UnityEngine;

public class CriManaPlayer : MonoBehaviour
{
	public enum Status { Stop, Playing, PlayEnd }
	public enum SetMode { New, Append }

	public class FrameInfo
	{
		/// <summary>How many of the queued files have played to their end.</summary>
		public uint cnt_concatenated_movie;
	}

	/// <summary>How long one movie file counts as playing.</summary>
	public const float PartLength = 1f;

	readonly List<string> m_files = new List<string>();
	readonly FrameInfo m_frame = new FrameInfo();
	float m_elapsed;

	public float volume { get; set; } = 1f;
	public Status status { get; private set; }
	public FrameInfo frameInfo { get { return m_frame; } }
	public bool frameUpdated { get { return false; } }
	/// <summary>No frame is decoded, so there is no movie material.</summary>
	public Material movieMaterial { get { return null; } }

	public Status GetStatus() { return status; }

	/// <summary>New: the file replaces the queue; Append: it plays after the queued ones.</summary>
	public void SetFile(object binder, string moviePath, SetMode setMode)
	{
		if (setMode == SetMode.New) m_files.Clear();
		m_files.Add(moviePath);
	}

	public void Play()
	{
		m_frame.cnt_concatenated_movie = 0;
		m_elapsed = 0f;
		status = m_files.Count > 0 ? Status.Playing : Status.PlayEnd;
	}

	public void Stop() { status = Status.Stop; }

	void Update()
	{
		if (status != Status.Playing) return;
		m_elapsed += Time.deltaTime;
		if (m_elapsed < PartLength) return;
		m_elapsed = 0f;
		m_frame.cnt_concatenated_movie++;
		if (m_frame.cnt_concatenated_movie >= m_files.Count) status = Status.PlayEnd;
	}
}
