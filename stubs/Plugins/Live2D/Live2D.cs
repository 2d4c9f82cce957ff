// Stand-in for the Live2D SDK (namespace live2d: Live2D, ALive2DModel, Live2DModelUnity,
// Live2DMotion, MotionQueueManager, UtSystem). Written from the scripts' calls: a model holds its
// parameters, textures, texture colours and matrix, and draws nothing (its moc file is not read,
// so its canvas is a unit square). A motion is read from its plain text file (lines
// "PARAM_ID=v0,v1,..." give a value per frame, "$fps=N" the frame rate, default 30); a motion
// queue plays one motion for its length on the engine's clock, sets the model's parameters from it,
// and isFinished() tells when it is over.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace live2d
{
	public static class Live2D
	{
		/// <summary>Nothing to set up: the stand-in draws nothing.</summary>
		public static void init() { }
	}

	public static class UtSystem
	{
		/// <summary>The engine's clock, in milliseconds.</summary>
		public static long getUserTimeMSec() { return (long)(Time.time * 1000.0); }
	}

	public abstract class ALive2DModel
	{
		readonly Dictionary<string, float> m_params = new Dictionary<string, float>();

		public void setParamFloat(string paramId, float value) { m_params[paramId] = value; }
		public void update() { }
		public void draw() { }
	}

	public class Live2DModelUnity : ALive2DModel
	{
		readonly Dictionary<int, Texture2D> m_textures = new Dictionary<int, Texture2D>();
		readonly Dictionary<int, Color> m_colors = new Dictionary<int, Color>();
		Matrix4x4 m_matrix = Matrix4x4.identity;
		bool m_released;

		public static Live2DModelUnity loadModel(byte[] bytes) { return new Live2DModelUnity(); }

		public float getCanvasWidth() { return 1f; }
		public void setMatrix(Matrix4x4 matrix) { m_matrix = matrix; }
		public void setTexture(int no, Texture2D texture) { m_textures[no] = texture; }
		public void releaseModelTextureNo(int no) { m_textures.Remove(no); }
		public void setTextureColor(int no, float r, float g, float b) { m_colors[no] = new Color(r, g, b); }
		public void releaseModel() { m_textures.Clear(); m_released = true; }
	}

	public class Live2DMotion
	{
		readonly Dictionary<string, float[]> m_values = new Dictionary<string, float[]>();
		float m_fps = 30f;
		int m_fadeInMSec;

		/// <summary>How long the motion runs, in seconds.</summary>
		internal float length { get { return m_values.Count == 0 ? 0f : m_values.Values.Max(v => v.Length) / m_fps; } }

		public static Live2DMotion loadMotion(byte[] bytes)
		{
			var motion = new Live2DMotion();
			foreach (string raw in Encoding.UTF8.GetString(bytes ?? new byte[0]).Split('\n'))
			{
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (eq <= 0 || line.StartsWith("#")) continue;
				string key = line.Substring(0, eq).Trim();
				float[] values = line.Substring(eq + 1).Split(',').Select(s => { float f; return float.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f; }).ToArray();
				if (key == "$fps") { if (values[0] > 0f) motion.m_fps = values[0]; }
				else if (!key.StartsWith("$")) motion.m_values[key] = values;
			}
			return motion;
		}

		public void setFadeIn(int fadeInMSec) { m_fadeInMSec = fadeInMSec; }

		internal void Apply(ALive2DModel model, float seconds)
		{
			int frame = (int)(seconds * m_fps);
			foreach (var p in m_values)
				if (p.Value.Length > 0) model.setParamFloat(p.Key, p.Value[Math.Min(frame, p.Value.Length - 1)]);
		}
	}

	public class MotionQueueManager
	{
		Live2DMotion m_motion;
		long m_startMSec;

		public void startMotion(Live2DMotion motion, bool autoDelete)
		{
			m_motion = motion;
			m_startMSec = UtSystem.getUserTimeMSec();
		}

		float Elapsed { get { return (UtSystem.getUserTimeMSec() - m_startMSec) / 1000f; } }

		/// <summary>Sets the model's parameters from the playing motion.</summary>
		public void updateParam(ALive2DModel model)
		{
			if (m_motion != null) m_motion.Apply(model, Elapsed);
		}

		public bool isFinished() { return m_motion == null || Elapsed >= m_motion.length; }
	}
}
