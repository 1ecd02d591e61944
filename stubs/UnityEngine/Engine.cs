// Stand-in for the Unity engine's player loop, clock, level loading, input, saved prefs and log.
// The host (example/ or a test) registers its levels and calls Engine.Step for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float due;
			public float repeatRate;
		}

		internal class Coroutine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string methodName;
			public float due;
			public int frame;
		}

		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		static int frame;

		/// <summary>
		/// Runs one frame of the given real length: starts, updates, invokes, coroutines, late
		/// updates, then a level load asked for during the frame.
		/// </summary>
		public static void Step(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var behaviour in Behaviours().Where(b => b.live && !b.started))
			{
				behaviour.started = true;
				behaviour.Call("Start");
			}
			foreach (var behaviour in Behaviours())
			{
				if (behaviour.live && behaviour.started)
				{
					behaviour.Call("Update");
				}
			}
			foreach (var invocation in invokes.ToArray())
			{
				if (invokes.Contains(invocation) && Time.time >= invocation.due)
				{
					invocation.due += invocation.repeatRate;
					if (invocation.repeatRate <= 0)
					{
						invokes.Remove(invocation);
					}
					invocation.owner.Call(invocation.methodName);
				}
			}
			foreach (var coroutine in routines.ToArray())
			{
				if (routines.Contains(coroutine) && coroutine.frame < frame && Time.time >= coroutine.due)
				{
					Resume(coroutine);
				}
			}
			foreach (var behaviour in Behaviours())
			{
				if (behaviour.live && behaviour.started)
				{
					behaviour.Call("LateUpdate");
				}
			}
			Input.keys.Clear();
			SceneManager.LoadPending();
		}

		static MonoBehaviour[] Behaviours()
		{
			return GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
		}

		// `yield return null` waits for the next frame, WaitForSeconds for that much scaled time.
		internal static void Resume(Coroutine coroutine)
		{
			if (!coroutine.routine.MoveNext())
			{
				routines.Remove(coroutine);
				return;
			}
			var wait = coroutine.routine.Current as WaitForSeconds;
			coroutine.frame = frame;
			coroutine.due = Time.time + (wait != null ? wait.seconds : 0);
		}

		// The objects of the level go: their scripts are disabled, their invokes and coroutines end.
		internal static void Unload()
		{
			foreach (var behaviour in Behaviours().Where(b => b.live))
			{
				behaviour.Call("OnDisable");
			}
			GameObject.all.Clear();
			invokes.Clear();
			routines.Clear();
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Application
	{
		public static int loadedLevel { get { return SceneManager.levels.IndexOf(loadedLevelName); } }
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name)
		{
			SceneManager.pending = name;
		}

		public static void LoadLevel(int index)
		{
			SceneManager.pending = SceneManager.levels[index];
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}
	}

	public enum KeyCode
	{
		LeftShift = 304
	}

	/// <summary>
	/// The host presses or releases a key before a frame; each is seen for that one frame.
	/// </summary>
	public static class Input
	{
		internal static HashSet<string> keys = new HashSet<string>();

		public static void Press(KeyCode key, bool down)
		{
			keys.Add((down ? "down " : "up ") + key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains("down " + key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return keys.Contains("up " + key);
		}
	}

	/// <summary>
	/// Kept in memory, across level loads.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			return prefs.ContainsKey(key) ? (int)prefs[key] : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			prefs[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return prefs.ContainsKey(key) ? (string)prefs[key] : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
		}

		public static void DeleteAll()
		{
			prefs.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		// The maximum is left out.
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}

		public static int Max(int a, int b)
		{
			return Math.Max(a, b);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Levels are built by the builders the host registered; an index counts in registration
	/// order, as in Unity's build settings. A name with no builder gives an empty level.
	/// </summary>
	public static class SceneManager
	{
		internal static List<string> levels = new List<string>();
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static string pending;

		public static void AddLevel(string name, Action build)
		{
			if (!levels.Contains(name))
			{
				levels.Add(name);
			}
			builders[name] = build;
		}

		internal static void LoadPending()
		{
			string name = pending;
			if (name == null)
			{
				return;
			}
			pending = null;
			Engine.Unload();
			Application.loadedLevelName = name;
			Action build;
			if (builders.TryGetValue(name, out build))
			{
				build();
			}
		}
	}
}
