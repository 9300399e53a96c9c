// Stand-in for the Unity engine's device side (Application, Screen, SystemInfo, Debug, PlayerPrefs,
// assets, AudioSource, Collision, AndroidJavaObject): a 640x960 Android 9 phone whose network the
// host can switch off; PlayerPrefs kept in a JSON file in Engine.DataFolder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum SystemLanguage { Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Turkish, Unknown }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public static class Application
	{
		/// <summary>
		/// Fixed at Android in this stub; Unity reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static NetworkReachability internetReachability
		{
			get { return Engine.NetworkOn ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static string persistentDataPath { get { return Engine.DataFolder; } }

		/// <summary>
		/// Only prints the address, whereas Unity hands it to the device, which opens it in a
		/// browser or a matching app.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("[open-url] " + url); }

		public static void ExternalCall(string functionName, params object[] args)
		{
			Engine.Print("[external-call] " + functionName + "(" + string.Join(", ", args.Select(a => "\"" + a + "\"")) + ")");
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640 by 960 here whatever the window, whereas Unity reports the current screen
		/// or window size in pixels.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 9 / API-28"; } }
		public static string deviceModel { get { return "Stand-in Phone"; } }

		/// <summary>Stable per data folder, like a device's id.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Engine.DataFolder, "device-id");
				if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}
	}

	/// <summary>Engine log: standard error, so standard output keeps what the device shows.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine("[log] " + message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("[warning] " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("[error] " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("[exception] " + e); }
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _Values;

		private static string _File { get { return Path.Combine(Engine.DataFolder, "playerprefs.json"); } }

		private static Dictionary<string, string> _Prefs
		{
			get
			{
				if (_Values == null)
				{
					_Values = File.Exists(_File)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_File))
						: new Dictionary<string, string>();
				}
				return _Values;
			}
		}

		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return _Prefs.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) { _Prefs[key] = value; }
		public static bool HasKey(string key) { return _Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { _Prefs.Remove(key); }
		public static void DeleteAll() { _Prefs.Clear(); }
		public static void Save() { File.WriteAllText(_File, JsonSerializer.Serialize(_Prefs)); }

		/// <summary>Host: forget the in-memory copy so the next read comes from the file.</summary>
		public static void Reload() { _Values = null; }
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		/// <summary>
		/// The pivot argument is ignored and not kept, unlike Unity, where it sets the sprite's
		/// pivot point.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		/// <summary>
		/// Only prints the object's name and plays no sound, whatever clip is set, whereas Unity
		/// plays the assigned clip.
		/// </summary>
		public void Play() { Engine.Print("[sound] " + name); }
	}

	public class Collision
	{
		public Collision(GameObject gameObject) { this.gameObject = gameObject; }
		public GameObject gameObject { get; private set; }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> _Loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
			string name = Path.GetFileName(path);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").OrderBy(f => f).FirstOrDefault() : null;
			if (file == null) return null;
			Object o;
			string key = type.Name + ":" + path;
			if (_Loaded.TryGetValue(key, out o)) return o;
			// Apart from prefabs and text, the file's content is never read: sprites, audio clips
			// and textures come back as blank 1x1 or empty placeholders, whereas Unity loads the
			// real asset data.
			if (file.EndsWith(".prefab")) o = Prefabs.Load(file);
			else if (typeof(Sprite).IsAssignableFrom(type)) o = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
			else if (typeof(AudioClip).IsAssignableFrom(type)) o = new AudioClip();
			else if (typeof(Texture).IsAssignableFrom(type)) o = new Texture2D(1, 1);
			else o = new TextAsset { bytes = File.ReadAllBytes(file) };
			if (o != null) o.name = name;
			_Loaded[key] = o;
			return o;
		}
	}

	/// <summary>Names the Java class (reached through AndroidJavaObject) that a stand-in class plays.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class JavaClassAttribute : Attribute
	{
		public JavaClassAttribute(string className) { ClassName = className; }
		public string ClassName { get; private set; }
	}

	/// <summary>Routes Java calls to the C# class marked with that Java class name.</summary>
	public class AndroidJavaObject : IDisposable
	{
		private readonly object _Target;

		public AndroidJavaObject(string className, params object[] args)
		{
			var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => _Types(a))
				.FirstOrDefault(t => t.GetCustomAttributes(typeof(JavaClassAttribute), false).Cast<JavaClassAttribute>().Any(j => j.ClassName == className));
			if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
			_Target = Activator.CreateInstance(type, args);
		}

		public void Call(string methodName, params object[] args) { _Invoke(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return (T)_Invoke(methodName, args); }
		public void Dispose() { }

		private object _Invoke(string methodName, object[] args)
		{
			var m = _Target.GetType().GetMethods().FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
			if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + methodName);
			var p = m.GetParameters();
			var converted = args.Select((a, i) => a == null || p[i].ParameterType.IsInstanceOfType(a) ? a : Convert.ChangeType(a, p[i].ParameterType)).ToArray();
			return m.Invoke(_Target, converted);
		}

		private static IEnumerable<Type> _Types(Assembly a)
		{
			try { return a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}
	}
}
