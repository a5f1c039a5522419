// Stand-in for the Unity engine: only what the scripts and the start call. It holds the loaded level,
// runs its frames and records what the GUI draws; it renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
	public class Object
	{
		internal static List<GameObject> live = new List<GameObject>();
		internal static HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static HashSet<GameObject> started = new HashSet<GameObject>();
		internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();

		public string name;

		// As in the engine, an object dropped with its level compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			return ReferenceEquals(Live(a), Live(b));
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		static Object Live(Object target)
		{
			GameObject owner = target is Component component ? component.gameObject : target as GameObject;
			return owner is not null && owner.dropped ? null : target;
		}

		/// <summary>
		/// The copy gets no Awake here, unlike Unity, which calls Awake on an instantiated object.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject();
			copy.transform.localPosition = source.transform.localPosition;
			foreach (Component component in source.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is Renderer renderer)
				{
					renderer.material = (Material)renderer.material.MemberwiseClone();
				}
				copy.components.Add(clone);
			}
			live.Add(copy);
			return copy;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			Component[] found = live.SelectMany(target => target.components).Where(type.IsInstanceOfType).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			kept.Add(((Component)target).gameObject);
		}

		/// <summary>
		/// Destruction happens at once and takes only a GameObject; Unity destroys after the
		/// current update loop and also accepts a single component.
		/// </summary>
		public static void Destroy(Object target)
		{
			GameObject owner = (GameObject)target;
			owner.dropped = true;
			live.Remove(owner);
			kept.Remove(owner);
		}

		internal static void Send(GameObject target, string method)
		{
			foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>())
			{
				behaviour.GetType().GetMethod(method, Type.EmptyTypes)?.Invoke(behaviour, null);
			}
		}
	}

	/// <summary>
	/// A GameObject made with new joins no scene here: only level arrays and Instantiate add to
	/// live, unlike Unity, where a new GameObject is in the scene at once.
	/// </summary>
	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool dropped;
		public Transform transform = new Transform();
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public Camera camera => (Camera)gameObject.GetComponent(typeof(Camera));
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Every yield waits one frame whatever it yields, whereas Unity honours yield instructions
		/// such as WaitForSeconds.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				coroutines.Add((this, routine));
			}
		}
	}

	public class Transform
	{
		public Vector3 localPosition;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Camera : Behaviour
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Texture : Object
	{
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public override string ToString() => $"({x}, {y})";
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString() => $"({x}, {y}, {z})";
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);

		public override string ToString() => $"({r}, {g}, {b}, {a})";
	}

	public struct Rect
	{
		public Rect(float x, float y, float width, float height)
		{
		}
	}

	public class GUISkin
	{
		public GUIStyle window = new GUIStyle();
	}

	public class GUIStyle
	{
	}

	public class GUILayoutOption
	{
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
	}

	public static class GUILayout
	{
		public static List<string> drawn = new List<string>();
		public static string pressed;
		public static Dictionary<int, int> choices = new Dictionary<int, int>();
		internal static int grids;

		public static void BeginArea(Rect screenRect, string text, GUIStyle style)
		{
			drawn.Add("== " + text + " ==");
		}

		public static void EndArea()
		{
		}

		public static void Label(string text)
		{
			drawn.Add(text);
		}

		public static bool Button(string text)
		{
			drawn.Add("[" + text + "]");
			return text == pressed;
		}

		public static int SelectionGrid(int selected, Texture[] images, int xCount, params GUILayoutOption[] options)
		{
			return SelectionGrid(selected, images.Select(image => image.name).ToArray(), xCount, options);
		}

		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
		{
			if (choices.TryGetValue(grids, out int choice) && choice >= 0 && choice < texts.Length)
			{
				selected = choice;
			}
			drawn.Add("grid " + grids++ + ": " + string.Join(" ", texts.Select((text, i) => i == selected ? "<" + text + ">" : text)));
			return selected;
		}

		public static void FlexibleSpace()
		{
		}

		public static void BeginHorizontal()
		{
		}

		public static void EndHorizontal()
		{
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption();
		}
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
	}

	public static class Application
	{
		public static Dictionary<string, Func<GameObject[]>> levels;
		public static Vector3? mouse;
		public static bool click;
		static string loading;
		static GameObject hovered;

		public static void LoadLevel(string name)
		{
			loading = name;
		}

		// One frame; true while a coroutine runs or a level has just loaded, whose Start and GUI come next frame.
		public static bool Frame()
		{
			foreach (GameObject target in Object.live.Where(Object.started.Add).ToList())
			{
				Object.Send(target, "Start");
			}
			foreach ((MonoBehaviour owner, IEnumerator routine) coroutine in Object.coroutines.ToList())
			{
				if (!coroutine.routine.MoveNext())
				{
					Object.coroutines.Remove(coroutine);
				}
			}
			// Pointing picks the first live object with a renderer within 5 units on x and z, not
			// a raycast against colliders as in Unity.
			GameObject under = Object.live.FirstOrDefault(target => mouse != null && target.renderer != null && Math.Abs(target.transform.localPosition.x - mouse.Value.x) < 5 && Math.Abs(target.transform.localPosition.z - mouse.Value.z) < 5);
			if (hovered != null && hovered != under)
			{
				Object.Send(hovered, "OnMouseExit");
			}
			hovered = under;
			if (under != null)
			{
				if (click)
				{
					Object.Send(under, "OnMouseDown");
				}
				Object.Send(under, "OnMouseOver");
			}
			click = false;
			GUILayout.drawn.Clear();
			GUILayout.grids = 0;
			foreach (GameObject target in Object.live)
			{
				Object.Send(target, "OnGUI");
			}
			GUILayout.pressed = null;
			GUILayout.choices.Clear();
			if (loading == null)
			{
				return Object.coroutines.Count > 0;
			}
			foreach (GameObject target in Object.live.Where(target => !Object.kept.Contains(target)).ToList())
			{
				Object.Destroy(target);
			}
			Object.coroutines.RemoveAll(coroutine => coroutine.owner.gameObject.dropped);
			GameObject[] level = levels[loading]();
			loading = null;
			Object.live.AddRange(level);
			foreach (GameObject target in level)
			{
				Object.Send(target, "Awake");
			}
			return true;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.1, while Unity measures each frame's length.
		/// </summary>
		public static float deltaTime = 0.1f;
	}

	public static class Mathf
	{
		public static float SmoothStep(float from, float to, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			t = t * t * (3f - 2f * t);
			return from + (to - from) * t;
		}
	}

	public static class Debug
	{
		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}
}
