// Stand-in for the Unity engine's player loop, not the engine itself: the host adds objects, sets
// the input and runs frames; the scripts' message methods are found by name, private ones too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		private const BindingFlags MESSAGE_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly List<Component> s_Components = new List<Component>();

		/// <summary>
		/// Forgets every object, so that the host can build a new scene.
		/// </summary>
		public static void Clear()
		{
			s_Components.Clear();
		}

		/// <summary>
		/// One frame: one fixed step, then Update and OnGUI, each on the scripts of active objects,
		/// with Start before a script's first message.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = Time.fixedDeltaTime = deltaTime;
			Run("FixedUpdate");
			Run("Update");
			Run("OnGUI");
		}

		internal static IEnumerable<T> Active<T>() where T : Component
		{
			return s_Components.OfType<T>().Where(c => c.gameObject.activeInHierarchy);
		}

		internal static T[] InChildren<T>(Transform root, bool includeInactive) where T : Component
		{
			return s_Components.OfType<T>().Where(c => (includeInactive || c.gameObject.activeInHierarchy) && Below(c.transform, root)).ToArray();
		}

		private static bool Below(Transform t, Transform root)
		{
			return t == root || (t.parent != null && Below(t.parent, root));
		}

		internal static void Add(Component c)
		{
			s_Components.Add(c);
			Send(c, "Awake");
		}

		private static void Run(string message)
		{
			// Objects made during the frame join it.
			for(int i = 0; i < s_Components.Count; ++i)
			{
				var c = s_Components[i];
				if(!c.gameObject.activeInHierarchy)
					continue;
				if(!c.m_Started)
				{
					c.m_Started = true;
					Send(c, "Start");
				}
				Send(c, message);
			}
		}

		private static void Send(Component c, string message)
		{
			for(var type = c.GetType(); type != null; type = type.BaseType)
			{
				var method = type.GetMethod(message, MESSAGE_FLAGS, null, Type.EmptyTypes, null);
				if(method != null)
				{
					method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; internal set; }
	}

	public enum KeyCode
	{
		Space
	}

	/// <summary>
	/// Set by the host each frame: the mouse in pixels from the bottom-left, the left button and Space.
	/// </summary>
	public static class Input
	{
		internal static bool s_LeftButton;
		private static bool s_PrevLeftButton;
		private static bool s_Space;
		private static bool s_PrevSpace;

		public static Vector3 mousePosition { get; private set; }

		public static void Set(Vector3 mouse, bool leftButton, bool space)
		{
			mousePosition = mouse;
			s_PrevLeftButton = s_LeftButton;
			s_LeftButton = leftButton;
			s_PrevSpace = s_Space;
			s_Space = space;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_PrevLeftButton && !s_LeftButton;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Space && s_Space && !s_PrevSpace;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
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
