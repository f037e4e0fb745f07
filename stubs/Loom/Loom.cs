// Stand-in for Frankfort.Threading.Loom: work on a real thread, main-thread work run by the player loop.
using System;
using System.Threading;
using UnityEngine;

namespace Frankfort.Threading
{
	public static class Loom
	{
		public static Thread StartSingleThread(Action work, System.Threading.ThreadPriority priority, bool safeMode)
		{
			Engine.BeginWork();
			Thread t = new Thread(() =>
			{
				try { work(); }
				catch (Exception e) { Console.WriteLine("Loom thread: " + e); }
				finally { Engine.EndWork(); }
			}) { Priority = priority, IsBackground = true };
			t.Start();
			return t;
		}

		public static void DispatchToMainThread(Action action, bool waitForExecution, bool safeMode)
		{
			Engine.RunOnMainThread(action);
		}
	}
}
