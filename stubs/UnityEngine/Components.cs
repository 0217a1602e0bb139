// Stand-in for the Unity engine (not this project's code): Transform, Rigidbody, Collider,
// Renderer, Animation and the value types the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>Position, scale and rotation. position = parent position + parent scale x localPosition; rotation only turns Translate.</summary>
	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set {
				if(parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null) value.children.Add(this);
			}
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index){ return children[index]; }

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set {
				if(parentTransform == null){ localPosition = value; return; }
				Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		/// <summary>A direct child by name (or a path of names), inactive ones too.</summary>
		public Transform FindChild(string name){
			Transform t = this;
			foreach(string part in name.Split('/')){
				t = t.children.Find(c => c.name == part);
				if(t == null) return null;
			}
			return t;
		}
		public Transform Find(string name){ return FindChild(name); }

		/// <summary>Moves by world units along the object's own axes (Space.Self).</summary>
		public void Translate(Vector3 translation){
			position = position + Rotate(translation, eulerAngles);
		}

		// Unity's order: around z, then x, then y.
		static Vector3 Rotate(Vector3 v, Vector3 euler){
			double z = euler.z * Math.PI / 180, x = euler.x * Math.PI / 180, y = euler.y * Math.PI / 180;
			double x1 = v.x * Math.Cos(z) - v.y * Math.Sin(z), y1 = v.x * Math.Sin(z) + v.y * Math.Cos(z), z1 = v.z;
			double y2 = y1 * Math.Cos(x) - z1 * Math.Sin(x), z2 = y1 * Math.Sin(x) + z1 * Math.Cos(x);
			double x3 = x1 * Math.Cos(y) + z2 * Math.Sin(y), z3 = -x1 * Math.Sin(y) + z2 * Math.Cos(y);
			return new Vector3((float)Math.Round(x3, 6), (float)Math.Round(y2, 6), (float)Math.Round(z3, 6));
		}
	}

	/// <summary>A body the frame loop moves: gravity -9.81, forces (applied at the next physics step) and drag.</summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
		public float mass = 1.0f;
		public float drag;
		internal Vector3 force;

		public void AddForce(Vector3 f){ force = force + f; }
		public void AddForce(float x, float y, float z){ AddForce(new Vector3(x, y, z)); }

		internal void Step(float dt){
			if(useGravity) velocity.y += -9.81f * dt;
			velocity = velocity + force * (dt / mass);
			force = Vector3.zero;
			velocity = velocity * Math.Max(0.0f, 1.0f - drag * dt);
			transform.position = transform.position + velocity * dt;
		}
	}

	/// <summary>A box of size x the object's scale, centred on it; overlaps send OnTriggerEnter.</summary>
	public class Collider : Component {
		public Vector3 size = Vector3.one;

		internal bool Overlaps(Collider other){
			Vector3 a = transform.position, b = other.transform.position;
			Vector3 sa = Vector3.Scale(transform.lossyScale, size), sb = Vector3.Scale(other.transform.lossyScale, other.size);
			// Only x and y are compared, so boxes at any z distance still overlap, and any two
			// colliders trigger. Unity tests all three axes and sends trigger messages only when a
			// rigidbody is involved and one collider is a trigger.
			return Math.Abs(a.x - b.x) * 2 < Math.Abs(sa.x) + Math.Abs(sb.x) && Math.Abs(a.y - b.y) * 2 < Math.Abs(sa.y) + Math.Abs(sb.y);
		}
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	/// <summary>Plays nothing aloud: it keeps what it would play, for the start's show.</summary>
	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1.0f;
		public bool loop;
		public bool mute;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// A muted source never reports isPlaying here, unlike Unity, where a muted source still
		/// plays and reports true.
		/// </summary>
		public void Play(){ isPlaying = clip != null && !mute; }
		public void PlayOneShot(AudioClip oneShot){ }
	}

	public class Material {
		public Texture mainTexture;
	}

	public class Animation : Component {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string clip] {
			get {
				// An unknown clip name gives a new state here, unlike Unity, which returns null.
				if(!states.ContainsKey(clip)) states[clip] = new AnimationState { name = clip };
				return states[clip];
			}
		}
	}

	public class AnimationState {
		public string name;
		public float speed = 1.0f;
	}

	public class Texture : Object { }
	public class Font : Object { }
	public class AudioClip : Object { }
	public class TextAsset : Object {
		public string text;
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Scale(Vector3 a, Vector3 b){ return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Distance(Vector3 a, Vector3 b){ return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t){
			t = Math.Clamp(t, 0.0f, 1.0f);
			return a + (b - a) * t;
		}
		public override string ToString(){ return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a){ this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color32 Lerp(Color32 a, Color32 b, float t){
			t = Math.Clamp(t, 0.0f, 1.0f);
			return new Color32((byte)(a.r + (b.r - a.r) * t), (byte)(a.g + (b.g - a.g) * t), (byte)(a.b + (b.b - a.b) * t), (byte)(a.a + (b.a - a.a) * t));
		}
		public override string ToString(){ return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	public enum KeyCode { None, Escape }

	public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, Android, IPhonePlayer }
}
