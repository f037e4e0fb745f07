// Stand-in for the engine's player loop: frames at 30 a second, life cycle calls, coroutines,
// destruction at the end of the frame, and the waiting for network replies and worker threads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Object> destroyQueue = new List<Object>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly Queue<Action> mainThread = new Queue<Action>();
		static int pending;
		public const float FrameTime = 1f / 30f;
		public static int frame;

		internal static void BeginWork() { Interlocked.Increment(ref pending); }
		internal static void EndWork() { Interlocked.Decrement(ref pending); }
		public static void RunOnMainThread(Action a) { lock (mainThread) mainThread.Enqueue(a); }

		internal static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed).ToList(); }
		public static IEnumerable<GameObject> Roots() { return Live().Where(o => o.transform.parent == null); }

		internal static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToList())
				foreach (GameObject g in Subtree(c.gameObject)) yield return g;
		}

		static IEnumerable<GameObject> ActiveSubtree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToList())
				if (c.gameObject._active)
					foreach (GameObject g in ActiveSubtree(c.gameObject)) yield return g;
		}

		public static string PathOf(GameObject go)
		{
			string p = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
			return p;
		}

		/// <summary>Runs an engine callback; an exception is printed and the loop goes on.</summary>
		public static void Call(Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
			}
		}

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) break;
			}
			return methods[(type, name)] = m;
		}

		internal static void Message(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return;
			Call(() =>
			{
				object r = m.Invoke(mb, null);
				// Any message that returns an IEnumerator starts a coroutine here, Awake and
				// Update included, while Unity runs only some messages, such as Start, as
				// coroutines.
				if (r is IEnumerator e) mb.StartCoroutine(e);
			});
		}

		/// <summary>As the engine's serializer does, a script's public string fields start as "" rather than null.</summary>
		internal static void Serialize(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			// Only public fields are filled in. Unity's serializer also covers private fields
			// marked [SerializeField].
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
		}

		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour mb) || c.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
			if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Message(mb, "OnEnable");
		}

		internal static void Activate(GameObject root)
		{
			foreach (GameObject go in Subtree(root))
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToList()) Wake(c);
		}

		internal static void Deactivate(GameObject root)
		{
			foreach (GameObject go in ActiveSubtree(root))
					foreach (Component c in go.components.ToList())
						if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
						{
							StopRoutines(mb);
							Message(mb, "OnDisable");
						}
		}

		internal static void Destroy(Object o)
		{
			if (o != null && !destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				bool active = go.activeInHierarchy;
				List<GameObject> all = Subtree(go).ToList();
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToList()) DestroyComponent(c, active && g.activeInHierarchy);
				foreach (GameObject g in all) g.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				objects.RemoveAll(x => x.destroyed);
			}
			else if (o is Component c)
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				StopRoutines(mb);
				if (active && mb.enabled) Message(mb, "OnDisable");
				Message(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		// ---------------- coroutines ----------------

		internal class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public double resumeAt;
			public int yieldedFrame;
			public bool done;
			public Coroutine handle;
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			Routine r = new Routine { owner = owner };
			r.handle = new Coroutine { routine = r };
			r.stack.Push(e);
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		internal static void StopRoutines(MonoBehaviour mb)
		{
			foreach (Routine r in routines) if (r.owner == (object)mb) r.done = true;
		}

		static void Step(Routine r)
		{
			while (!r.done)
			{
				IEnumerator top = r.stack.Peek();
				bool moved = false;
				// An exception from MoveNext is printed and treated as the end of that enumerator,
				// so an enclosing enumerator on the stack resumes; in Unity the exception stops
				// the coroutine.
				Call(() => moved = top.MoveNext());
				if (!moved)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) r.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
				r.wait = y;
				r.yieldedFrame = frame;
				if (y is WaitForSeconds w) r.resumeAt = Time.timeD + w.seconds - 1e-6;
				return;
			}
		}

		static bool Ready(Routine r, bool endOfFrame)
		{
			if (r.done || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.done = true; return false; }
			if (r.wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (r.wait is WaitForSeconds) return Time.timeD >= r.resumeAt;
			if (r.wait is WWW www) return www.isDone;
			if (r.wait is Coroutine c) return c.routine.done;
			// Any other yielded object resumes on the next frame. Unity waits for what such an
			// object stands for, such as a fixed update step or an async operation.
			return r.yieldedFrame < frame;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToList()) if (Ready(r, endOfFrame)) Step(r);
			routines.RemoveAll(r => r.done);
		}

		// ---------------- the frame ----------------

		/// <summary>Waits for network replies and worker threads in flight, so they land in this frame.</summary>
		public static void WaitForWork(int timeoutMs = 20000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
			while (Volatile.Read(ref pending) > 0 && DateTime.Now < end) Thread.Sleep(1);
		}

		public static void Frame()
		{
			frame++;
			Time.Advance(FrameTime);
			Input.BeginFrame();
			WaitForWork();
			List<MonoBehaviour> all = Live().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour mb in all)
				if (!mb.started && mb.awoken && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					Message(mb, "Start");
				}
			foreach (MonoBehaviour mb in all)
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Message(mb, "Update");
			RunRoutines(false);
			while (true)
			{
				Action a;
				lock (mainThread) { if (mainThread.Count == 0) break; a = mainThread.Dequeue(); }
				Call(a);
			}
			RunRoutines(true);
			while (destroyQueue.Count > 0)
			{
				List<Object> q = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (Object o in q) DestroyNow(o);
			}
		}

		/// <summary>Runs frames for the given seconds of game time.</summary>
		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < n; i++) Frame();
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal Engine.Routine routine; }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public static class Time
	{
		internal static double timeD;
		public static float time { get { return (float)timeD; } }
		/// <summary>
		/// This is always the fixed 1/30 s step, unlike Unity, where deltaTime follows the real
		/// length of each frame.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime; } }
		internal static void Advance(float dt) { timeD += dt; }
	}

	public static class Input
	{
		static bool held, wasHeld;
		public static Vector3 mousePosition;
		/// <summary>Set by the player: the mouse state for the frames that follow.</summary>
		public static void SetMouse(bool down, float x, float y) { held = down; mousePosition = new Vector3(x, y, 0); }
		static bool down, up, cur;
		internal static void BeginFrame() { down = held && !wasHeld; up = !held && wasHeld; cur = held; wasHeld = held; }
		/// <summary>
		/// Only button 0 is tracked, so buttons 1 and 2 always read false, unlike Unity, which
		/// reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
		public static bool GetMouseButton(int b) { return b == 0 && cur; }
	}
}
