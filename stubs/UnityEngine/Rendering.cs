// Stand-in for the Unity engine, not the engine itself: nothing is drawn. Renderers keep their state,
// animators keep a playing time, the camera maps screen pixels to the world, and the sliders read
// the host's mouse.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// Draws a blank sprite, 2 x 2 pixels at 100 pixels a unit unless the host gives another size.
	/// </summary>
	public class SpriteRenderer : Renderer
	{
		public Vector2 size = new Vector2(0.02f, 0.02f);
		public Color color = Color.white;

		public Bounds bounds
		{
			get
			{
				var scale = transform.localScale;
				return new Bounds(transform.position, new Vector3(size.x * scale.x, size.y * scale.y, 0));
			}
		}
	}

	public class Animator : Component
	{
		public float speed = 1;

		/// <summary>Seconds played in the current state, advanced by speed each frame.</summary>
		public float time { get; private set; }

		/// <summary>Restarts the current state.</summary>
		public void Play(string stateName)
		{
			time = 0;
		}

		private void Update()
		{
			time += speed * Time.deltaTime;
		}
	}

	/// <summary>An orthographic camera.</summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach(var camera in PlayerLoop.Active<Camera>())
					return camera;
				return null;
			}
		}

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float x = (position.x / Screen.width * 2 - 1) * orthographicSize * aspect;
			float y = (position.y / Screen.height * 2 - 1) * orthographicSize;
			return transform.position + new Vector3(x, y, position.z);
		}
	}

	public class GUISkin
	{
	}

	/// <summary>
	/// Sliders take the value under the held left button when the mouse lies inside them; GUI y
	/// counts from the top of the screen.
	/// </summary>
	public static class GUI
	{
		public static GUISkin skin;

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			Vector2 mouse;
			if(!Held(position, out mouse))
				return value;
			return Mathf.Lerp(topValue, bottomValue, (mouse.y - position.y) / position.height);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Vector2 mouse;
			if(!Held(position, out mouse))
				return value;
			return Mathf.Lerp(leftValue, rightValue, (mouse.x - position.x) / position.width);
		}

		private static bool Held(Rect position, out Vector2 mouse)
		{
			mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			return Input.s_LeftButton && position.Contains(mouse);
		}
	}

	public class Collider2D : Component
	{
	}

	/// <summary>A box of the given size centred on its transform's position.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal bool Contains(Vector2 point)
		{
			var centre = transform.position;
			return Mathf.Abs(point.x - centre.x) <= size.x * 0.5f && Mathf.Abs(point.y - centre.y) <= size.y * 0.5f;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		/// <summary>
		/// Only the zero direction the scripts use: the first active box that holds the point.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			foreach(var box in PlayerLoop.Active<BoxCollider2D>())
			{
				if(box.Contains(origin))
					return new RaycastHit2D { collider = box };
			}
			return new RaycastHit2D();
		}
	}
}
