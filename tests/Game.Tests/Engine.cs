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
			// Beside the test build, so that runs from other work trees at the same time keep apart.
			Application.rootFolder = Path.Combine(System.AppContext.BaseDirectory, "game-tests", GetType().Name);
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
