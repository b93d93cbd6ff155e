// A stand-in for the Unity engine: scene objects, their transforms and components, the camera, sound and
// animation. Textures and clips are blank placeholders with a name; nothing is drawn or heard.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;

		// The object joins the scene that is loaded or being built.
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();

		public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public string tag => gameObject.tag;
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public Camera camera => GetComponent<Camera>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public HingeJoint hingeJoint => GetComponent<HingeJoint>();

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		// Itself first, then its children depth first in the order they were parented.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found) where T : Component
		{
			foreach (Component c in t.gameObject.components)
			{
				if (c is T match)
				{
					found.Add(match);
				}
			}
			foreach (Transform child in t.children)
			{
				Collect(child, found);
			}
		}
	}

	// Position and rotation are kept local to the parent; scale is kept but not passed on to children.
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		// About its own axes.
		public void Rotate(Vector3 eulerAngles) => localRotation = localRotation * Quaternion.Euler(eulerAngles);

		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs to the first yield at once.
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);

		public static void print(object message) => System.Console.Error.WriteLine(message);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Texture mainTexture;

		public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
		public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out float value) ? value : 0;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class GUIStyle
	{
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// Each play is recorded in Played, for the host to show.
	public class AudioSource : Behaviour
	{
		public static readonly List<AudioSource> Played = new List<AudioSource>();
		public AudioClip clip;
		public bool loop;
		public bool mute;
		bool playing;
		float startTime;

		// True while looping, else until the clip's length of game time has passed.
		public bool isPlaying => playing && clip != null && (loop || Time.time - startTime < clip.length);

		public void Play()
		{
			playing = true;
			startTime = Time.time;
			Played.Add(this);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1);

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) => Played.Add(new AudioSource { clip = clip });
	}

	// The clips are art: the scene hands in where each one leaves its transform.
	public class Animation : Behaviour
	{
		public readonly Dictionary<string, Vector3> clipEnds = new Dictionary<string, Vector3>();

		public void Play(string animation) => transform.localPosition = clipEnds[animation];
	}

	// An orthographic camera through its transform: the screen centre on the camera, Screen.height / (2 x
	// orthographicSize) pixels a unit, screen y up, z the depth along its forward.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;

		public static Camera mainCamera
		{
			get
			{
				foreach (GameObject o in Engine.objects)
				{
					if (o.GetComponent<Camera>() is Camera found)
					{
						return found;
					}
				}
				return null;
			}
		}

		float PixelsPerUnit => Screen.height / (2 * orthographicSize);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(Screen.width / 2f + local.x * PixelsPerUnit, Screen.height / 2f + local.y * PixelsPerUnit, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit, (position.y - Screen.height / 2f) / PixelsPerUnit, position.z);
			return transform.position + transform.rotation * local;
		}
	}
}
