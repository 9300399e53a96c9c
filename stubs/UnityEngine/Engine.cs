// Stand-in for the Unity player loop: the host (stubs/Player) calls Engine.Frame to advance time,
// run Start/Update, step coroutines and tweens; background work is brought back with Engine.Post.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly ConcurrentQueue<Action> _Posts = new ConcurrentQueue<Action>();
		private static readonly List<Coroutine> _Coroutines = new List<Coroutine>();
		private static readonly List<Object> _ToDestroy = new List<Object>();
		private static readonly Dictionary<string, MethodInfo> _Methods = new Dictionary<string, MethodInfo>();

		/// <summary>Runs each frame after Update and coroutines (tweens, web view).</summary>
		public static event Action<float> OnFrame;

		/// <summary>Device network switch (host command "network on|off").</summary>
		public static bool NetworkOn = true;

		/// <summary>Where PlayerPrefs and device files live: $SOCIALREWARD_DATA or ~/.socialreward.</summary>
		public static string DataFolder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("SOCIALREWARD_DATA");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".socialreward");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		/// <summary>Prints what the device shows (URL opened, dialog, sound...) on standard output.</summary>
		public static void Print(string line)
		{
			lock (_Posts) Console.Out.WriteLine(line);
		}

		public static void Post(Action action) { _Posts.Enqueue(action); }

		private static int _Pending;

		/// <summary>Background requests not answered yet (WWW, web view loads): the host waits for them.</summary>
		public static int Pending { get { return _Pending; } }
		public static void BeginWork() { System.Threading.Interlocked.Increment(ref _Pending); }
		public static void EndWork() { System.Threading.Interlocked.Decrement(ref _Pending); }

		/// <summary>Live scene objects, for the host's dump and click lookups.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToList(); } }

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			Action a;
			while (_Posts.TryDequeue(out a)) a();

			var behaviours = objects.Where(o => !o.destroyed && o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in behaviours)
			{
				if (!b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					Message(b, "Start");
				}
			}
			foreach (var b in behaviours)
				if (!b.destroyed && b.started && b.isActiveAndEnabled) Message(b, "Update");

			foreach (var c in _Coroutines.ToList()) Step(c);
			_Coroutines.RemoveAll(c => c.done);

			if (OnFrame != null) OnFrame(deltaTime);

			foreach (var o in _ToDestroy.ToList()) DestroyNow(o);
			_ToDestroy.Clear();
		}

		/// <summary>Host quitting: Unity saves PlayerPrefs on exit.</summary>
		public static void Quit() { PlayerPrefs.Save(); }

		// --- lifecycle

		internal static void Wake(Component c)
		{
			var b = c as Behaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			if (c is MonoBehaviour)
			{
				Message(b, "Awake");
				if (b.enabled && !b.destroyed) Message(b, "OnEnable");
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (var o in Hierarchy(go).Where(o => o.activeInHierarchy).ToList())
				foreach (var c in o.components.ToList())
				{
					var b = c as Behaviour;
					if (b == null) continue;
					if (!b.awoken) Wake(b);
					else if (b.enabled) Message(b, "OnEnable");
				}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (var o in Hierarchy(go).ToList())
				foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
				{
					if (b.awoken && b.enabled) Message(b, "OnDisable");
					StopCoroutine(b, null);
				}
		}

		internal static IEnumerable<GameObject> Hierarchy(GameObject root)
		{
			yield return root;
			foreach (var child in root.transform.children.ToList())
				foreach (var o in Hierarchy(child.gameObject)) yield return o;
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			string key = type.FullName + ":" + name + ":" + parameterCount;
			MethodInfo m;
			lock (_Methods)
			{
				if (_Methods.TryGetValue(key, out m)) return m;
				for (var t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameterCount);
				_Methods[key] = m;
			}
			return m;
		}

		internal static void Message(Component c, string name)
		{
			var m = FindMethod(c.GetType(), name, 0);
			if (m == null) return;
			try
			{
				m.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		// --- destruction

		internal static void DestroyLater(Object o)
		{
			if (!ReferenceEquals(o, null) && !_ToDestroy.Contains(o)) _ToDestroy.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			var go = o as GameObject;
			if (go == null)
			{
				var c = (Component)o;
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				_Gone(c);
				return;
			}
			var all = Hierarchy(go).ToList();
			all.Reverse();
			foreach (var x in all)
			{
				x.destroyed = true;
				foreach (var c in x.components.ToList()) { c.destroyed = true; _Gone(c); }
				objects.Remove(x);
			}
			go.transform.SetParentRaw(null);
		}

		private static void _Gone(Component c)
		{
			var b = c as MonoBehaviour;
			if (ReferenceEquals(b, null)) return;
			StopCoroutine(b, null);
			if (b.awoken)
			{
				var m = FindMethod(b.GetType(), "OnDestroy", 0);
				if (m != null)
				{
					try { m.Invoke(b, null); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				}
			}
		}

		internal static void SetParentRaw(this Transform t, Transform p)
		{
			if (t._parent != null) t._parent.children.Remove(t);
			t._parent = p;
			if (p != null) p.children.Add(t);
		}

		// --- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, root = routine };
			c.stack.Push(routine);
			_Coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (var c in _Coroutines.Where(c => c.owner == (object)owner && (routine == null || c.root == routine)))
				c.done = true;
		}

		private static bool _Waiting(object w)
		{
			var s = w as WaitForSeconds;
			if (s != null)
			{
				if (s.until < 0) s.until = Time.time + s.seconds;
				return Time.time < s.until;
			}
			var www = w as WWW;
			if (www != null) return !www.isDone;
			var co = w as Coroutine;
			if (co != null) return !co.done;
			// Any other yielded value, including null, WaitForFixedUpdate and WaitForEndOfFrame,
			// resumes on the next frame's coroutine pass, whereas in Unity a WaitForEndOfFrame
			// resumes at the end of the same frame.
			return false;
		}

		private static void Step(Coroutine c)
		{
			if (c.done || c.stepped == Time.frameCount) return;
			c.stepped = Time.frameCount;
			if (c.owner.destroyed) { c.done = true; return; }
			if (c.waiting != null && _Waiting(c.waiting)) return;
			c.waiting = null;
			while (c.stack.Count > 0)
			{
				var top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.done = true;
					return;
				}
				if (c.done) return;
				if (!more) { c.stack.Pop(); continue; }
				var y = top.Current;
				var nested = y as IEnumerator;
				if (nested != null) { c.stack.Push(nested); continue; }
				c.waiting = y;
				// a finished WWW or an elapsed wait still costs the rest of this frame
				if (y is WaitForSeconds) _Waiting(y);
				return;
			}
			c.done = true;
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static int frameCount;
		/// <summary>
		/// Returns the simulated game time, which moves only when Frame is called, whereas Unity's
		/// value is real elapsed time since startup, independent of frame pacing.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}
}
