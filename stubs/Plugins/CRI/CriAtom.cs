// Stand-in for CRI ADX2 (CriAtom, CriAtomEx, CriAtomSource), the sound middleware. Written from
// the scripts' calls: cue sheets are kept by name; a source keeps its cue sheet, cue name, loop,
// volume and playback status. It plays nothing: a cue "plays" for CueLength seconds of the
// engine's frames and then its status is PlayEnd (a looping cue plays until it is stopped).
using System.Collections.Generic;
using UnityEngine;

public static class CriAtom
{
	static readonly Dictionary<string, string[]> s_sheets = new Dictionary<string, string[]>();

	/// <summary>Registers a cue sheet under a name, with its acb and awb files.</summary>
	public static void AddCueSheet(string name, string acbFile, string awbFile, object binder)
	{
		s_sheets[name] = new[] { acbFile, awbFile };
	}
	public static void RemoveCueSheet(string name) { s_sheets.Remove(name); }
	internal static bool HasCueSheet(string name) { return name != null && s_sheets.ContainsKey(name); }
}

public static class CriAtomEx
{
	public struct CueInfo { }
}

public class CriAtomSource : MonoBehaviour
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }

	/// <summary>How long a cue counts as playing.</summary>
	public const float CueLength = 1f;

	Status m_status = Status.Stop;
	bool m_paused;
	float m_elapsed;

	public string cueSheet { get; set; } = string.Empty;
	public string cueName { get; set; } = string.Empty;
	public bool loop { get; set; }
	public float volume { get; set; } = 1f;
	public bool use3dPositioning { get; set; } = true;
	/// <summary>A paused source reports Stop until it is resumed.</summary>
	public Status status { get { return m_paused && m_status == Status.Playing ? Status.Stop : m_status; } }

	/// <summary>Plays a cue of the source's cue sheet; a sheet that is not registered gives Error.</summary>
	public void Play(int cueId)
	{
		m_paused = false;
		m_elapsed = 0f;
		m_status = CriAtom.HasCueSheet(cueSheet) ? Status.Playing : Status.Error;
	}
	public void Stop() { m_status = Status.Stop; m_paused = false; }
	public void Pause(bool sw) { m_paused = sw; }

	void Update()
	{
		if (m_status != Status.Playing || m_paused || loop) return;
		m_elapsed += Time.deltaTime;
		if (m_elapsed >= CueLength) m_status = Status.PlayEnd;
	}
}
