// A plain stand-in for the Unity 4 engine, written from how the game's scripts use it: objects,
// game objects, components, behaviours and transforms.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;

		public virtual string name { get; set; }

		internal static int NewId()
		{
			return ++lastId;
		}

		/// <summary>
		/// As in the engine, a destroyed object compares equal to null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		/// <summary>
		/// Unity's Equals compares the way == does, so a destroyed object equals null there. In
		/// this stub, Equals is plain reference equality.
		/// </summary>
		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return id;
		}

		/// <summary>
		/// Unity gives the name followed by the type in parentheses. This stub gives the name
		/// alone.
		/// </summary>
		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Copies a game object with its children and components into the scene. Fields that
		/// pointed into the original's hierarchy point at the copy's own parts.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			// This stub casts the original to GameObject, so passing a component throws
			// InvalidCastException. Unity instead copies the component's game object and returns
			// the matching component.
			GameObject copy = ((GameObject)original).CopyTree(null, map);
			copy.name = original.name + "(Clone)";
			foreach (Object part in map.Values)
			{
				if (part is Component component && !(part is Transform))
				{
					component.Remap(map);
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.AwakeTree(copy);
			return copy;
		}

		/// <summary>
		/// A game object goes with its children, a component alone, at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if ((object)obj != null)
			{
				Engine.doomed.Add(obj);
			}
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes here. Unity also sends OnEnable or OnDisable to the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		/// <summary>
		/// Unity runs Awake on a new MonoBehaviour at once. This stub only attaches the component.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// This object first, then its active children, depth first.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : Component
		{
			if (!activeSelf)
			{
				return;
			}
			foreach (Component component in components)
			{
				if (component is T match)
				{
					found.Add(match);
				}
			}
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.Collect(found);
			}
		}

		public static GameObject Find(string name)
		{
			return Engine.scene.Find(g => g.name == name && g.activeInHierarchy);
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			map[this] = copy;
			map[transform] = copy.transform;
			foreach (Component component in components)
			{
				if (!(component is Transform))
				{
					Component part = component.Clone();
					part.gameObject = copy;
					copy.components.Add(part);
					map[component] = part;
				}
			}
			copy.transform.CopyLocal(transform, parent);
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.CopyTree(copy.transform, map);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return gameObject.GetComponentsInChildren<T>();
		}

		public Renderer renderer
		{
			get { return gameObject.renderer; }
		}

		public Rigidbody rigidbody
		{
			get { return gameObject.rigidbody; }
		}

		public Collider collider
		{
			get { return gameObject.collider; }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public GUIText guiText
		{
			get { return GetComponent<GUIText>(); }
		}

		internal virtual Component Clone()
		{
			var copy = (Component)MemberwiseClone();
			copy.id = NewId();
			return copy;
		}

		/// <summary>
		/// Points every field that refers into the copied hierarchy at the copy's own part.
		/// </summary>
		internal void Remap(Dictionary<Object, Object> map)
		{
			for (System.Type type = GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.GetValue(this) is Object value && map.TryGetValue(value, out Object copy))
					{
						field.SetValue(this, copy);
					}
				}
			}
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field in this stub, so setting it runs no OnEnable or OnDisable, as
		/// Unity's enabled property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		internal override Component Clone()
		{
			var copy = (MonoBehaviour)base.Clone();
			copy.awoken = copy.started = false;
			return copy;
		}

		/// <summary>
		/// Runs to the first yield at once; the rest runs with the frames.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartRoutine(this, routine);
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	/// <summary>
	/// Position and rotation are world values; children follow their parent.
	/// </summary>
	public sealed class Transform : Component
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set
			{
				Quaternion world = value.Normalized();
				localRotation = parentTransform == null ? world : Quaternion.Inverse(parentTransform.rotation) * world;
			}
		}

		/// <summary>
		/// A new parent keeps the child's world position and rotation.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Detach();
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		internal void Detach()
		{
			if ((object)parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = null;
		}

		internal void CopyLocal(Transform original, Transform parent)
		{
			parentTransform = parent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
			localPosition = original.localPosition;
			localRotation = original.localRotation;
		}
	}
}
