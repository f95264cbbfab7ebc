/*
 * Builds a whole scene in code and plays it frame by frame. The constructor empties the stub
 * player loop and creates the objects with Add and its helpers. It then fills the game scripts'
 * fields and runs one frame, so each active script's Start has run before the constructor returns.
 * Command turns a typed line into one or more input frames through Frame, which sets Input and
 * steps PlayerLoop by FRAME_TIME. State reads renderers, animators, FMOD parameters and positions
 * back as text. The mouse point stays in m_Mouse between commands, so space and wait frames reuse
 * the last click's point with the button up.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the engine's part for the game's scripts: builds the objects a scene of the game holds, with
/// blank placeholder art, and plays frames at 50 a second from typed commands.
/// </summary>
public class SubmarineScene {

	/// <summary>
	/// Command rounds a wait to whole frames of this length: wait 0.5 gives Math.Round(0.5 / 0.02)
	/// = 25 frames.
	/// </summary>
	public const float FRAME_TIME = 0.02f;
	/// <summary>
	/// ROOM_WIDTH also sizes each room's box collider, so a point within 1 unit of a room's centre
	/// x lands in it. On a shared edge, Raycast returns whichever box comes first in the loop's
	/// list, which is the lower room index here.
	/// </summary>
	public const float ROOM_WIDTH = 2.0f;
	public const float ROOM_HEIGHT = 1.2f;

	public readonly Camera m_Camera;
	public readonly Environment m_Environment;
	public readonly SpeedObjectManager m_SpeedObjects;
	public readonly DepthChargeManager m_DepthCharges;
	public readonly FMOD_StudioEventEmitter m_Emitter;
	public readonly Room[] m_Rooms = new Room[4];
	public readonly Door2[] m_Doors = new Door2[3];
	public readonly Hatch2 m_Hatch;
	public readonly Character m_Character;
	public readonly RoomManager m_RoomManager;
	public readonly Propeller m_Propeller;
	public readonly WakeGroup m_WakeGroup;
	public readonly RedLight m_RedLight;
	public readonly Sonar m_Sonar;
	public readonly MorseCodeMachine m_Morse;
	public readonly SpeedAnimation m_SpeedAnimation;

	/// <summary>
	/// These are the screen pixels of the last click. They are kept after the click, so later space
	/// and wait frames see the same mouse point with the button released.
	/// </summary>
	private Vector3 m_Mouse;

	public SubmarineScene()
	{
		// The player loop's component list is static. Without clearing it, a second scene built in
		// the same process (one per test) would also run the previous scene's components.
		PlayerLoop.Clear();
		// The camera's ScreenToWorldPoint divides by this size, and the tests' pixel coordinates
		// assume 1280 x 720.
		Screen.SetResolution(1280, 720, false);

		// Each Add runs the new component's Awake at once through GameObject.Attach. Fields set
		// after an Add are therefore in place before Start, which waits for the first frame, but
		// not before Awake.
		m_Camera = Add<Camera>("Main Camera", null, 0, 0);
		m_Camera.transform.position = new Vector3(0, 0, -10);

		// First, so that its Start sets the sky height and water depth before the others read them.
		m_Environment = Add<Environment>("Environment", null, 0, 0);
		m_Environment.m_MainCamera = m_Camera;
		m_Environment.m_GUISkin = new GUISkin();
		m_Environment.m_WaterSprite = Add<SpriteRenderer>("Water", m_Environment.transform, 0, 0);

		m_SpeedObjects = Add<SpeedObjectManager>("Speed Objects", m_Environment.transform, 0, 0);
		m_SpeedObjects.m_CloudData = Group("Cloud", new Vector3(50, 25, 1), false, new Vector2(1.5f, 0), new Vector2(0.2f, 0.6f));
		m_SpeedObjects.m_FishData = Group("Fish", new Vector3(25, 10, 1), true, new Vector2(0, -1), new Vector2(0.5f, 1.5f));

		m_DepthCharges = Add<DepthChargeManager>("Depth Charges", m_Environment.transform, 0, 0);
		m_DepthCharges.m_Prefab = Prefab("Depth Charge", new Vector3(10, 20, 1));
		m_DepthCharges.m_Prefab.AddComponent<DepthCharge>();

		var sound = Add<SoundManager>("Sound Manager", null, 0, 0);
		// The stub emitter only records parameter values, and Parameter and State read them back
		// from this instance.
		m_Emitter = sound.gameObject.AddComponent<FMOD_StudioEventEmitter>();
		sound.m_TestEmitter = m_Emitter;

		var sub = Add<Submarine>("Submarine", null, 0, 0).transform;
		// Room heights come from their parent's scale; index 0, the front room, lies at the left.
		var rooms = new GameObject("Rooms").transform;
		rooms.parent = sub;
		rooms.localScale = new Vector3(1, ROOM_HEIGHT, 1);
		for(int i = 0; i < m_Rooms.Length; ++i)
		{
			// For i = 0 to 3 this gives room centres at x -3, -1, 1 and 3. In these stubs a
			// parent's scale moves nothing, so the local y of -0.5 is in world units.
			float x = (i - 1.5f) * ROOM_WIDTH;
			// Only room 0 is a RoomFront, which the cast after the loop depends on.
			m_Rooms[i] = i == 0 ? Add<RoomFront>("Front Room", rooms, x, -0.5f) : Add<Room>("Room " + i, rooms, x, -0.5f);
			m_Rooms[i].m_Index = i;
			// The collider is sized in world units directly, because the stub box ignores the
			// transform's scale.
			m_Rooms[i].gameObject.AddComponent<BoxCollider2D>().size = new Vector2(ROOM_WIDTH, ROOM_HEIGHT);
			if(i > 0)
				m_Doors[i - 1] = Frames(Add<Door2>("Door " + i, sub, x - ROOM_WIDTH * 0.5f, -0.5f));
		}
		var front = (RoomFront)m_Rooms[0];
		// The hatch takes the front room's world x, -3, and stands at local y 0.5, one unit above
		// the rooms' centre line.
		m_Hatch = Frames(Add<Hatch2>("Hatch", sub, front.transform.position.x, 0.5f));
		front.m_Hatch = m_Hatch.gameObject;

		// He starts at x -1, the centre of room 1, which is also the room manager's starting room.
		m_Character = Add<Character>("Character", sub, m_Rooms[1].transform.position.x, -0.5f);
		m_Character.m_FrontRoom = front;
		m_RoomManager = Add<RoomManager>("Room Manager", sub, 0, 0);
		m_RoomManager.m_Rooms = m_Rooms;
		m_RoomManager.m_StartingRoom = m_Rooms[1];

		m_Propeller = Add<Propeller>("Propeller", sub, 4.3f, -0.6f);
		// PropellerGroup reads m_Propeller, so these calls must come after m_Propeller is
		// assigned.
		m_Propeller.m_SpeedGroupSlow = PropellerGroup("Slow", new Vector2(0.2f, 1), new Vector2(0.5f, 1));
		m_Propeller.m_SpeedGroupFast = PropellerGroup("Fast", new Vector2(1, 3), new Vector2(1, 2));

		m_WakeGroup = Add<WakeGroup>("Wakes", sub, 5, 0);
		m_WakeGroup.m_Wakes = new Wake[4];
		for(int i = 0; i < m_WakeGroup.m_Wakes.Length; ++i)
		{
			var wake = Add<Wake>("Wake " + i, m_WakeGroup.transform, 0, 0);
			// Index 0, the foam, is the animator that State and the tests check to tell which wake
			// is shown.
			wake.m_Animators = new[] { Animated("Foam", wake.transform), Animated("Spray", wake.transform) };
			wake.m_Moving = Animated("Moving", wake.transform);
			m_WakeGroup.m_Wakes[i] = wake;
		}

		m_RedLight = Add<RedLight>("Red Light", sub, 1, 0);
		// The sprite is added after RedLight's Awake has already run, so only RedLight's Start and
		// later messages can find it.
		m_RedLight.gameObject.AddComponent<SpriteRenderer>();
		// Animated puts a SpriteRenderer and an Animator on one object, and the script is added
		// beside them. Show(AnimationScript) relies on this when it fetches the Animator with
		// GetComponent.
		m_Sonar = Animated("Sonar", sub).gameObject.AddComponent<Sonar>();
		m_Morse = Animated("Morse Code Machine", sub).gameObject.AddComponent<MorseCodeMachine>();
		m_SpeedAnimation = Animated("Engine", sub).gameObject.AddComponent<SpeedAnimation>();
		m_SpeedAnimation.m_HideAtSpeedZero = true;

		// This first frame runs Start on each active script, followed by FixedUpdate, Update and
		// OnGUI.
		Frame(false, false);
	}

	public DepthCharge[] Charges
	{
		// includeInactive keeps pooled charges that are hidden. The prefab is a root object and
		// not below the manager, so it is left out.
		get { return m_DepthCharges.GetComponentsInChildren<DepthCharge>(true); }
	}

	public SpeedObject[] SpeedObjects(string kind)
	{
		// The match is on the name prefix, so "Cloud" finds "Cloud 0", "Cloud 1" and their copies,
		// which Instantiate names after their source. As with Charges, the root prefabs are not
		// listed.
		return m_SpeedObjects.GetComponentsInChildren<SpeedObject>(true).Where(o => o.gameObject.name.StartsWith(kind)).ToArray();
	}

	/// <summary>
	/// Runs one line: "click X Y" (screen pixels from the bottom-left), "space" or "wait S"; returns
	/// the state after it, or a line saying that it can't be read.
	/// </summary>
	public string Command(string line)
	{
		// Empty entries are dropped, so repeated or leading spaces give the same words. Only the
		// space character separates words.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x = 0, y = 0;
		// A click whose coordinate fails to parse falls through to the error branch, as does any
		// other word count.
		if(words.Length == 3 && words[0] == "click" && Number(words[1], out x) && Number(words[2], out y))
		{
			m_Mouse = new Vector3(x, y, 0);
			// The button is held for one frame, when the GUI sliders read it, and released in the
			// next, when GetMouseButtonUp is true. A click therefore plays two frames, or 0.04
			// seconds.
			Frame(true, false);
			Frame(false, false);
		}
		else if(words.Length == 1 && words[0] == "space")
		{
			// GetKeyDown is true only in the first frame. The release frame lets the next "space"
			// count as a new press.
			Frame(false, true);
			Frame(false, false);
		}
		else if(words.Length == 2 && words[0] == "wait" && Number(words[1], out x) && x >= 0)
		{
			// A negative S fails the check above and is reported as unreadable. Wait 0 plays no
			// frame.
			for(int i = (int)Math.Round(x / FRAME_TIME); i > 0; --i)
				Frame(false, false);
		}
		else
		{
			return "can't read: " + line.Trim() + " (click X Y, space or wait S)\n";
		}
		return State();
	}

	public string State()
	{
		var s = new StringBuilder();
		var env = m_Environment;
		s.AppendFormat("environment: depth {0:0.000}, speed {1:0.000}, height {2:0.00}\n", env.Depth, env.Speed, env.transform.position.y);
		s.AppendFormat("character: at {0}, facing {1}, room {2}\n", m_Character.transform.position,
			m_Character.transform.localScale.x < 0 ? "right" : "left", m_RoomManager.CurrentRoom.Index);
		s.AppendFormat("doors: frames {0}; hatch frame {1}\n", string.Join(" ", m_Doors.Select(DoorFrame)), DoorFrame(m_Hatch));
		s.AppendFormat("propeller: slow {0}; fast {1}\n", Show(m_Propeller.m_SpeedGroupSlow), Show(m_Propeller.m_SpeedGroupFast));
		// The shown wake is found through its foam renderer, and its index and the foam's alpha
		// are printed.
		int wake = Array.FindIndex(m_WakeGroup.m_Wakes, w => w.m_Animators[0].renderer.enabled);
		s.AppendFormat("wakes: {0} shown, alpha {1:0.00}\n", wake, ((SpriteRenderer)m_WakeGroup.m_Wakes[wake].m_Animators[0].renderer).color.a);
		s.AppendFormat("red light: alpha {0:0.00}\n", m_RedLight.GetComponent<SpriteRenderer>().color.a);
		s.AppendFormat("sonar: {0}; morse: {1}; speed animation: {2}\n", Show(m_Sonar), Show(m_Morse), Show(m_SpeedAnimation));
		s.AppendFormat("fmod: Depth {0:0.0}, Speed {1:0.0}, Position {2:0.0}\n", Parameter("Depth"), Parameter("Speed"), Parameter("Position"));
		s.AppendFormat("charges: {0}\n", string.Join(", ", Charges.Select(c => c.State + " " + c.transform.localPosition.y.ToString("0.00"))));
		s.AppendFormat("clouds: {0}\n", string.Join(" ", SpeedObjects("Cloud").Select(o => o.transform.position)));
		s.AppendFormat("fish: {0}\n", string.Join(" ", SpeedObjects("Fish").Select(o => o.transform.position)));
		return s.ToString();
	}

	public float Parameter(string name)
	{
		// A parameter no script has set reads 0, since the stub emitter creates it on first
		// request.
		return m_Emitter.getParameter(name).Value;
	}

	public static int DoorFrame(Door2 door)
	{
		// The frame number is the index of the first enabled sprite, or -1 if every sprite is
		// disabled. The tests expect 0 for a closed door and 4 for an open one.
		return Array.FindIndex(door.m_Sprites, sprite => sprite.enabled);
	}

	private void Frame(bool leftButton, bool space)
	{
		// Input.Set also shifts the current button and Space states into the previous ones, and
		// the up and down checks compare the two. Every frame must therefore pass through here.
		Input.Set(m_Mouse, leftButton, space);
		PlayerLoop.Frame(FRAME_TIME);
	}

	private static bool Number(string word, out float value)
	{
		// The invariant culture means "0.5" parses the same whatever the machine's locale.
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	private static string Show(Animator animator)
	{
		return string.Format("{0} {1:0.00}", animator.renderer.enabled ? "shown" : "hidden", animator.speed);
	}

	private static string Show(Propeller.SpeedGroupData group)
	{
		return "prop " + Show(group.m_Prop) + ", bubbles " + Show(group.m_Bubbles);
	}

	private static string Show(AnimationScript script)
	{
		var animator = script.GetComponent<Animator>();
		return string.Format("{0}, time {1:0.00}", Show(animator), animator.time);
	}

	private static T Add<T>(string name, Transform parent, float x, float y) where T : Component, new()
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g.AddComponent<T>();
	}

	private static Animator Animated(string name, Transform parent)
	{
		return Add<SpriteRenderer>(name, parent, 0, 0).gameObject.AddComponent<Animator>();
	}

	/// <summary>
	/// A hidden blank sprite of the given scale, outside the scene, to be copied.
	/// </summary>
	private static GameObject Prefab(string name, Vector3 scale)
	{
		var g = Add<SpriteRenderer>(name, null, 0, 0).gameObject;
		g.transform.localScale = scale;
		// An inactive object is skipped by the player loop, so its scripts never start.
		// Instantiate copies the inactive flag, so copies also start inactive.
		g.SetActive(false);
		return g;
	}

	private static SpeedObjectManager.ObjectGroupData Group(string kind, Vector3 scale, bool canFlip, Vector2 heightRange, Vector2 speedRange)
	{
		// Each group built here has two prefabs and an m_RepeatCount of 2. The height and speed
		// ranges are passed through unchanged.
		var group = new SpeedObjectManager.ObjectGroupData { m_RepeatCount = 2, m_HeightRange = heightRange, m_SpeedRange = speedRange };
		group.m_Prefabs = new SpeedObject[2];
		for(int i = 0; i < group.m_Prefabs.Length; ++i)
		{
			group.m_Prefabs[i] = Prefab(kind + " " + i, scale).AddComponent<SpeedObject>();
			group.m_Prefabs[i].m_CanFlip = canFlip;
		}
		return group;
	}

	private Propeller.SpeedGroupData PropellerGroup(string name, Vector2 propRange, Vector2 bubbleRange)
	{
		return new Propeller.SpeedGroupData {
			m_Prop = Animated(name + " Prop", m_Propeller.transform), m_PropSpeedRange = propRange,
			m_Bubbles = Animated(name + " Bubbles", m_Propeller.transform), m_BubbleSpeedRange = bubbleRange
		};
	}

	/// <summary>
	/// Five blank frames, the first shown.
	/// </summary>
	private static T Frames<T>(T door) where T : Door2
	{
		// All five sprites start enabled, as each new SpriteRenderer does, and DoorFrame reports
		// the first enabled one.
		door.m_Sprites = new SpriteRenderer[5];
		for(int i = 0; i < door.m_Sprites.Length; ++i)
			door.m_Sprites[i] = Add<SpriteRenderer>("Frame " + i, door.transform, 0, 0);
		return door;
	}
}
