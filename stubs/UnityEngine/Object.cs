// Stand-in for the Unity engine (not this project's code): Object, GameObject and the component
// base classes, so the scripts run here. Only what the scripts and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b){
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if(aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b){ return !(a == b); }
		public static implicit operator bool(Object o){ return o != null; }
		public override bool Equals(object o){ return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode(){ return base.GetHashCode(); }

		/// <summary>A deep copy of the object's GameObject tree with its components, then Awake.</summary>
		public static Object Instantiate(Object original){
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			var map = new Dictionary<object, object>();
			GameObject copy;
			Engine.loading++;
			try {
				copy = CloneTree(source, null, map);
				foreach(var pair in map) CopyFields(pair.Key, pair.Value, map);
			} finally {
				Engine.loading--;
			}
			copy.name = source.name + "(Clone)";
			if(copy.activeInHierarchy) Engine.Activate(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map){
			var go = new GameObject(source.name);
			go.active = source.active;
			go.tag = source.tag;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parent = parent;
			foreach(Component c in source.components){
				if(c is Transform) continue;
				map[c] = go.AddComponent(c.GetType());
			}
			foreach(Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// Engine components copy every field; scripts copy their public (serialized) fields, as Unity does.
		static void CopyFields(object from, object to, Dictionary<object, object> map){
			if(from is GameObject) return;
			for(Type t = from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType){
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
					// Only public fields of scripts are copied; Unity also copies private fields
					// marked SerializeField, which this stub leaves at their defaults in the
					// clone.
					if(from is MonoBehaviour && !f.IsPublic) continue;
					if(f.Name == "children" || f.Name == "parentTransform") continue;
					object v = f.GetValue(from);
					if(v != null && map.ContainsKey(v)) v = map[v];
					else if(v is Array) v = ((Array)v).Clone();
					else if(v is Material) v = new Material { mainTexture = ((Material)v).mainTexture };
					f.SetValue(to, v);
				}
			}
		}

		public static Object FindObjectOfType(Type type){
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type type){
			return Engine.objects.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray();
		}

		public static void DontDestroyOnLoad(Object target){
			GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		/// <summary>
		/// The object is marked destroyed, and so equals null, at once; Unity delays the actual
		/// destruction until after the current Update loop.
		/// </summary>
		public static void Destroy(Object target){
			if(target is GameObject){
				var go = (GameObject)target;
				foreach(Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
				foreach(Component c in go.components) c.destroyed = true;
				go.transform.parent = null;
				Engine.objects.Remove(go);
			}
			target.destroyed = true;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keepOnLoad;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name){
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value){
			if(active == value) return;
			active = value;
			if(value && activeInHierarchy) Engine.Activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type){
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if(Engine.loading == 0 && activeInHierarchy) Engine.Awake(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type){ return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

		/// <summary>Components of this object and its descendants, active ones only.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component {
			var list = new List<T>();
			if(activeInHierarchy) Collect(transform, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, List<T> list) where T : Component {
			list.AddRange(t.gameObject.components.OfType<T>());
			foreach(Transform child in t.children){
				if(child.gameObject.active) Collect(child, list);
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		/// <summary>
		/// Compares strings only; Unity logs an error when the tag is not defined.
		/// </summary>
		public bool CompareTag(string value){ return tag == value; }

		/// <summary>Calls the method of that name on every script of this object, as Unity's SendMessage.</summary>
		public void SendMessage(string methodName, object value){
			bool received = false;
			foreach(MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()){
				MethodInfo m = Engine.FindMethod(b.GetType(), methodName, value);
				if(m == null) continue;
				received = true;
				Engine.Call(b, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			if(!received) Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		/// <summary>The first active object with this name, or this path of names.</summary>
		public static GameObject Find(string name){
			string[] path = name.Split('/');
			foreach(GameObject go in Engine.objects.ToArray()){
				if(go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = path.Length - 2;
				for(; i >= 0 && t.parent != null && t.parent.name == path[i]; i--) t = t.parent;
				if(i < 0) return go;
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.animation; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public bool CompareTag(string value){ return gameObject.CompareTag(value); }
		public void SendMessage(string methodName, object value){ gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		/// <summary>Runs the routine to its first yield now, then on later frames (WaitForSeconds in game time).</summary>
		public Coroutine StartCoroutine(IEnumerator routine){
			var co = new Coroutine { owner = this, routine = routine };
			if(Engine.Resume(co)) Engine.coroutines.Add(co);
			return co;
		}

		public void Invoke(string methodName, float time){
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, time = Time.time + time });
		}

		public void CancelInvoke(string methodName){ Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int resumeFrame;
	}

	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}
}
