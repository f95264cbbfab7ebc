// Stand-in for the Unity engine, not the engine itself: objects, components and transforms, only as
// far as the game's scripts and the example's scene use them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// Copies a GameObject with its components' field values and its transform's local values.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			var source = (GameObject)original;
			var copy = new GameObject(source.name) { m_Active = source.m_Active };
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach(var c in source.m_Components)
			{
				if(!(c is Transform))
					copy.Attach(c.Copy());
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		public string name;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
		}

		public Transform transform { get; private set; }

		/// <summary>Unity 4's shortcut to the object's Renderer.</summary>
		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public bool activeInHierarchy
		{
			get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			m_Active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Attach(new T());
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(var c in m_Components)
			{
				if(c is T found)
					return found;
			}
			return null;
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			m_Components.Add(c);
			PlayerLoop.Add(c);
			return c;
		}
	}

	public class Component : Object
	{
		internal bool m_Started;

		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Renderer renderer
		{
			get { return gameObject.renderer; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return PlayerLoop.InChildren<T>(transform, includeInactive);
		}

		internal Component Copy()
		{
			var c = (Component)MemberwiseClone();
			c.m_Started = false;
			return c;
		}
	}

	public class MonoBehaviour : Component
	{
	}

	/// <summary>
	/// Position and scale with no rotation: the world position is the parent's plus the local one.
	/// </summary>
	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
	}
}
