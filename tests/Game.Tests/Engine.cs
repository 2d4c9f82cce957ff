using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one global state: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>A fresh engine for each test: empty scene, a data folder of its own.</summary>
	public abstract class EngineTest : System.IDisposable
	{
		protected EngineTest()
		{
			Player.Reset();
			Application.rootFolder = Path.Combine(Path.GetTempPath(), "game-tests", GetType().Name);
			if (Directory.Exists(Application.rootFolder)) Directory.Delete(Application.rootFolder, true);
		}

		public virtual void Dispose()
		{
			Player.Reset();
		}

		protected static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Player.Frame();
		}
	}
}
