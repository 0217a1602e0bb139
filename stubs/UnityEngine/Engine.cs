// Stand-in for the Unity engine (not this project's code): the frame loop, scenes, time, input,
// resources, prefs and the static services the scripts call. The start (example/) plays the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	/// <summary>The host's side: scenes by name, frames, key presses, and the errors scripts threw.</summary>
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static int loading;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static string pendingLevel;
		public const float FrameTime = 0.02f;

		/// <summary>Exceptions that scripts threw; like Unity, the frame goes on after one.</summary>
		public static List<Exception> Errors = new List<Exception>();
		public static bool QuitRequested { get; internal set; }
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		internal class Invocation {
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		/// <summary>Destroys every object and forgets scenes and keys: a fresh engine.</summary>
		public static void Reset(){
			foreach(GameObject go in objects.ToArray()) Object.Destroy(go);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); scenes.Clear(); touching.Clear(); keysDown.Clear(); Errors.Clear();
			pendingLevel = null; QuitRequested = false; loading = 0;
			Time.time = 0; Time.timeScale = 1.0f; Time.frameCount = 0;
		}

		public static void RegisterScene(string name, Action build){ scenes[name] = build; }

		/// <summary>Destroys the scene's objects (not those kept by DontDestroyOnLoad), builds the new one, then Awake.</summary>
		public static void LoadScene(string name){
			if(!scenes.ContainsKey(name)) throw new ArgumentException("Scene not registered: " + name);
			foreach(GameObject go in objects.ToArray()){
				if(go.transform.parent == null && !go.transform.root.gameObject.keepOnLoad) Object.Destroy(go);
			}
			Application.loadedLevelName = name;
			loading++;
			try { scenes[name](); } finally { loading--; }
			foreach(GameObject go in objects.ToArray()){
				if(go.transform.parent == null && go.activeInHierarchy) Activate(go);
			}
		}

		public static void PressKey(KeyCode key){ keysDown.Add(key); }

		public static void RunSeconds(float seconds){
			for(float t = 0; t < seconds - 0.0001f; t += FrameTime) Frame();
		}

		/// <summary>One frame: Start, FixedUpdate and physics, Update, coroutines and Invoke, LateUpdate, then a pending LoadLevel and the new scene's first frame.</summary>
		public static void Frame(){
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			MonoBehaviour[] live = Behaviours();
			foreach(MonoBehaviour b in live){
				if(!b.started && Alive(b)){ b.started = true; CallNamed(b, "Start"); }
			}
			foreach(MonoBehaviour b in Behaviours()){
				// FixedUpdate runs exactly once a frame, with that frame's deltaTime, unlike
				// Unity, which runs it zero or more times on a fixed timestep.
				if(Alive(b)) CallNamed(b, "FixedUpdate");
			}
			Physics(Time.deltaTime);
			foreach(MonoBehaviour b in Behaviours()){
				if(b.started && Alive(b)) CallNamed(b, "Update");
			}
			foreach(Coroutine co in coroutines.ToArray()){
				if(!coroutines.Contains(co)) continue;
				if(!Alive(co.owner)){ coroutines.Remove(co); continue; }
				if(Time.time >= co.resumeAt && Time.frameCount > co.resumeFrame && !Resume(co)) coroutines.Remove(co);
			}
			foreach(Invocation i in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToArray()){
				invokes.Remove(i);
				if(i.owner.destroyed) continue;
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, null);
				if(m != null) Call(i.owner, m, null);
			}
			foreach(MonoBehaviour b in Behaviours()){
				if(b.started && Alive(b)) CallNamed(b, "LateUpdate");
			}
			keysDown.Clear();
			if(pendingLevel != null){
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
				// Unity shows a loaded scene only after its first frame (Start, Update).
				Frame();
			}
		}

		/// <summary>Sends OnApplicationQuit to every script, as Unity does when the app ends.</summary>
		public static void Quit(){
			foreach(MonoBehaviour b in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray()) CallNamed(b, "OnApplicationQuit");
		}

		static MonoBehaviour[] Behaviours(){
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
		}

		static bool Alive(MonoBehaviour b){ return !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy; }

		static void Physics(float dt){
			foreach(Rigidbody r in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToArray()) r.Step(dt);
			Collider[] cs = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for(int i = 0; i < cs.Length; i++){
				for(int j = i + 1; j < cs.Length; j++){
					if(!cs[i].Overlaps(cs[j])) continue;
					now.Add((cs[i], cs[j]));
					if(touching.Contains((cs[i], cs[j]))) continue;
					Trigger(cs[i], cs[j]);
					Trigger(cs[j], cs[i]);
				}
			}
			touching = now;
		}

		static void Trigger(Collider self, Collider other){
			if(!self.gameObject.activeInHierarchy) return;
			foreach(MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToArray()){
				MethodInfo m = FindMethod(b.GetType(), "OnTriggerEnter", other);
				if(m != null && m.GetParameters().Length == 1) Call(b, m, new object[] { other });
			}
		}

		internal static void Activate(GameObject go){
			if(loading > 0) return;
			foreach(Component c in go.components.ToArray()) Awake(c);
			foreach(Transform child in go.transform.children.ToArray()){
				if(child.gameObject.active) Activate(child.gameObject);
			}
		}

		internal static void Awake(Component c){
			var b = c as MonoBehaviour;
			if(b == null || b.awoken) return;
			b.awoken = true;
			CallNamed(b, "Awake");
		}

		internal static bool Resume(Coroutine co){
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch(Exception e){
				Report(e);
				return false;
			}
			if(!more) return false;
			var wait = co.routine.Current as WaitForSeconds;
			// Anything yielded other than WaitForSeconds resumes on the next frame, including a
			// yielded Coroutine, which Unity would wait on until it ends.
			co.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
			co.resumeFrame = Time.frameCount;
			return true;
		}

		static void CallNamed(MonoBehaviour b, string name){
			MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if(m != null) Call(b, m, null);
		}

		internal static MethodInfo FindMethod(Type type, string name, object value){
			MethodInfo[] ms = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == name).ToArray();
			return ms.FirstOrDefault(m => m.GetParameters().Length == 1 && value != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
				?? ms.FirstOrDefault(m => m.GetParameters().Length == 0 || m.GetParameters().All(p => p.IsOptional));
		}

		internal static void Call(object target, MethodInfo m, object[] args){
			if(args == null && m.GetParameters().Length > 0) args = m.GetParameters().Select(p => p.DefaultValue).ToArray();
			try {
				object result = m.Invoke(target, args);
				if(result is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			} catch(TargetInvocationException e){
				Report(e.InnerException);
			}
		}

		internal static void Report(Exception e){
			Errors.Add(e);
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1.0f;
		public static int frameCount { get; internal set; }
	}

	public static class Random {
		static System.Random rng = new System.Random();
		public static int seed { set { rng = new System.Random(value); } }
		/// <summary>max is exclusive, as in Unity.</summary>
		public static int Range(int min, int max){ return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// Unity's float Range can return max; this one never does.
		/// </summary>
		public static float Range(float min, float max){ return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Mathf {
		public static int Max(int a, int b){ return Math.Max(a, b); }
		public static int Min(int a, int b){ return Math.Min(a, b); }
	}

	public static class Debug {
		public static void Log(object message){ Console.WriteLine(message); }
		public static void LogError(object message){ Console.WriteLine("Error: " + message); }
	}

	public static class Input {
		public static bool GetKeyDown(KeyCode key){ return Engine.keysDown.Contains(key); }
	}

	/// <summary>Files under Resources/ by path without extension; null when missing, as Unity.</summary>
	public static class Resources {
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path){ return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type){
			string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
			if(!Directory.Exists(dir)) return null;
			foreach(string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*")){
				Object o = FromFile(file);
				if(o != null && type.IsInstanceOfType(o)) return o;
			}
			return null;
		}

		public static Object[] LoadAll(string path, Type type){
			string dir = Path.Combine(Folder, path);
			if(!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f).Select(FromFile).Where(o => o != null && type.IsInstanceOfType(o)).ToArray();
		}

		static Object FromFile(string file){
			string name = Path.GetFileNameWithoutExtension(file);
			switch(Path.GetExtension(file).ToLowerInvariant()){
			case ".png": case ".jpg": return new Texture { name = name };
			case ".wav": case ".ogg": case ".mp3": return new AudioClip { name = name };
			case ".ttf": return new Font { name = name };
			case ".txt": case ".csv": case ".json": return new TextAsset { name = name, text = File.ReadAllText(file) };
			}
			return null;
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		public static RuntimePlatform platform {
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}
		/// <summary>Loads at the end of the current frame, as Unity does.</summary>
		public static void LoadLevel(string name){ Engine.pendingLevel = name; }
		/// <summary>
		/// Only prints the URL; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url){ Console.WriteLine("OpenURL: " + url); }
		/// <summary>
		/// Only sets QuitRequested; unlike Unity, it neither ends the run nor sends
		/// OnApplicationQuit, which Engine.Quit does separately.
		/// </summary>
		public static void Quit(){
			Console.WriteLine("Application.Quit");
			Engine.QuitRequested = true;
		}
	}

	public static class Handheld {
		/// <summary>
		/// Only prints, where Unity vibrates the device.
		/// </summary>
		public static void Vibrate(){ Console.WriteLine("Vibrate"); }
	}

	/// <summary>Saved values, kept in a JSON file so a later start sees them.</summary>
	public static class PlayerPrefs {
		public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.json");
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values {
			get {
				if(values == null || loadedFrom != FilePath){
					loadedFrom = FilePath;
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static bool HasKey(string key){ return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0){
			int v;
			return Values.ContainsKey(key) && int.TryParse(Values[key], out v) ? v : defaultValue;
		}
		public static string GetString(string key, string defaultValue = ""){ return Values.ContainsKey(key) ? Values[key] : defaultValue; }
		public static void SetInt(string key, int value){ SetString(key, value.ToString()); }
		/// <summary>
		/// Each set writes the whole file at once, unlike Unity, which writes to disk on Save or
		/// when the app quits.
		/// </summary>
		public static void SetString(string key, string value){
			Values[key] = value;
			Save();
		}
		public static void DeleteAll(){
			Values.Clear();
			Save();
		}
		public static void Save(){ File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}

	public class WWWForm {
		internal Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value){ fields[fieldName] = value; }
	}
}
