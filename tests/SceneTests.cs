/*
 * Checks the game's behaviour end to end through SubmarineScene, using the same typed commands the
 * example reads. xUnit creates a new class instance per test, so each test gets a fresh scene from
 * the field initializer. The helpers turn slider fractions and room indices into clicks at fixed
 * screen pixels. Frames steps one frame at a time and records a value after each, so a test can
 * check the course of a movement and not only where it ends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds the example's scene and plays it with the example's typed commands.
/// </summary>
public class SceneTests {

	// Screen pixels of this scene (1280 x 720, counted from the bottom-left).
	private const string DIVE = "click 1216 200";     // depth slider, low: depth 0.9
	private const string SURFACE = "click 1216 560";  // depth slider, top: depth 0
	/// <summary>
	/// Speed(s) clicks at SPEED_X + SPEED_WIDTH × s along row SPEED_Y. Speed(0.25f) gives "click
	/// 403 168" and Speed(1) gives "click 970 168".
	/// </summary>
	private const int SPEED_X = 214, SPEED_WIDTH = 756, SPEED_Y = 168;
	/// <summary>
	/// Rooms 2 units wide and 213.3 pixels apart mean the 1280 pixels span 12 units, about 106.7
	/// pixels a unit. Room 0 at x -3 therefore lands at (-3 + 6) × 106.7 = 320.
	/// </summary>
	private static readonly int[] ROOM_X = { 320, 533, 747, 960 };
	/// <summary>
	/// With the view's half-height of 6 / (1280 / 720) = 3.375, pixel 307 maps to y = (307 / 360 -
	/// 1) × 3.375 ≈ -0.5, the rooms' centre line.
	/// </summary>
	private const int ROOM_Y = 307;

	/// <summary>
	/// The constructor clears the static player loop, so objects from an earlier test do not run in
	/// this one.
	/// </summary>
	private readonly SubmarineScene m_Scene = new SubmarineScene();

	private Environment Env { get { return m_Scene.m_Environment; } }
	private Character Diver { get { return m_Scene.m_Character; } }

	private void Run(params string[] commands)
	{
		foreach(var command in commands)
			Assert.DoesNotContain("can't read", m_Scene.Command(command));
	}

	private static string Speed(float speed)
	{
		return "click " + (int)System.Math.Round(SPEED_X + SPEED_WIDTH * speed) + " " + SPEED_Y;
	}

	private static string Room(int index, int dx = 0)
	{
		return "click " + (ROOM_X[index] + dx) + " " + ROOM_Y;
	}

	/// <summary>Plays the given seconds a frame at a time, reading a value after each.</summary>
	private List<T> Frames<T>(float seconds, System.Func<T> read)
	{
		var seen = new List<T>();
		// Each step is "wait 0.02", which Command rounds to exactly one frame, so Frames(3, ...)
		// takes about 150 readings.
		for(int i = 0; i < seconds / SubmarineScene.FRAME_TIME; ++i)
		{
			Run("wait 0.02");
			seen.Add(read());
		}
		return seen;
	}

	[Fact]
	public void StartSizesTheCameraAndWater()
	{
		var camera = m_Scene.m_Camera;
		// 1280f / 720f is the aspect of the resolution the scene sets. The view therefore runs
		// from -WorldWidth to WorldWidth in x.
		Assert.Equal(Env.WorldWidth / (1280f / 720f), camera.orthographicSize, 4);
		Assert.Equal(camera.orthographicSize, Env.SkyHeight, 4);
		Assert.True(Env.WaterDepth < 0);
		Assert.Equal(Env.m_WaterSprite.transform.localPosition.y * 2, Env.WaterDepth, 4);
	}

	[Fact]
	public void DepthSliderDivesAndSurfacesAtOnce()
	{
		Run(DIVE);
		Assert.Equal(0.9f, Env.Depth, 2);
		// The movement range is twice the gap from the water line (the blank sprite's top) to the
		// top of the view.
		Assert.Equal((Env.SkyHeight - 0.01f) * 2 * Env.Depth, Env.transform.position.y, 3);
		Assert.Equal(Env.Depth * 100, m_Scene.Parameter("Depth"), 3);

		Run(SURFACE);
		Assert.Equal(0, Env.Depth);
		Assert.Equal(0, Env.transform.position.y);
		Assert.Equal(0, m_Scene.Parameter("Depth"));
	}

	[Fact]
	public void SpeedSliderPicksThePropellerSet()
	{
		var slow = m_Scene.m_Propeller.m_SpeedGroupSlow;
		var fast = m_Scene.m_Propeller.m_SpeedGroupFast;

		Run(Speed(0.25f));
		Assert.Equal(0.25f, Env.Speed, 3);
		// The FMOD parameters are on a 0 to 100 scale, so speed 0.25 gives 25.
		Assert.Equal(25, m_Scene.Parameter("Speed"), 1);
		Assert.True(slow.m_Prop.renderer.enabled && slow.m_Bubbles.renderer.enabled && !fast.m_Prop.renderer.enabled);
		// 0.6 is halfway along the slow range of 0.2 to 1 that the scene passes in, and 2 at speed
		// 0.75 is halfway along the fast range of 1 to 3.
		Assert.Equal(0.6f, slow.m_Prop.speed, 3);

		Run(Speed(0.75f));
		Assert.True(fast.m_Prop.renderer.enabled && !slow.m_Prop.renderer.enabled);
		Assert.Equal(2, fast.m_Prop.speed, 3);

		Run(Speed(0));
		Assert.True(slow.m_Prop.renderer.enabled && !slow.m_Bubbles.renderer.enabled && !fast.m_Prop.renderer.enabled);
		Assert.Equal(0, slow.m_Prop.speed);
	}

	[Fact]
	public void WalkingGoesRoomByRoomAndStaysInside()
	{
		// A click 0.05 units short of the last room's right edge: clamped 0.3 inside it.
		Run(Room(3, 101));
		// The room is read every frame, so the check below sees the order in which rooms were
		// entered and not just the last one.
		var rooms = Frames(3, () => m_Scene.m_RoomManager.CurrentRoom.Index);
		// Distinct keeps the order of first appearance, so the rooms were first entered as 1, 2, 3
		// with none skipped.
		Assert.Equal(new[] { 1, 2, 3 }, rooms.Distinct());
		Assert.False(Diver.IsMoving);
		Assert.Equal(3.7f, Diver.transform.position.x, 2);
		// A scale of -1 is what State prints as facing right.
		Assert.Equal(-1, Diver.transform.localScale.x);
		Assert.Equal(100, m_Scene.Parameter("Position"));

		Run(Room(1), "wait 3");
		Assert.Equal(1, m_Scene.m_RoomManager.CurrentRoom.Index);
		Assert.Equal(1, Diver.transform.localScale.x);
		// x = -4.2 gives 0 and each 7.8 units 100.
		Assert.Equal((Diver.transform.position.x + 4.2f) * 100 / 7.8f, m_Scene.Parameter("Position"), 2);
	}

	[Fact]
	public void HatchLetsHimOutOnlyAtTheSurface()
	{
		var hatch = m_Scene.m_Hatch;
		Run(Room(0), "wait 2");
		Assert.False(Diver.CanDive());
		Assert.True(Vector3.Distance(hatch.transform.position, Diver.transform.position) < 0.01f);
		Assert.Equal(4, SubmarineScene.DoorFrame(hatch));

		Run(Room(0));
		Assert.All(Frames(1, () => Vector3.Distance(hatch.transform.position, Diver.transform.position)), d => Assert.True(d < 0.01f));

		// The dive waits until he is back inside, then eases down; surfacing is at once.
		Run(DIVE);
		var dive = Frames(2, () => (Env.Depth, Diver.CanDive()));
		Assert.All(dive.Where(d => d.Depth > 0), d => Assert.True(d.Item2));
		// More than three frames between depth 0 and 0.8 means the depth rose over several frames
		// instead of jumping. Surfacing, below, is expected to finish within one click.
		Assert.True(dive.Count(d => d.Depth > 0 && d.Depth < 0.8f) > 3);
		Assert.Equal(0.9f, Env.Depth, 2);
		Assert.Equal(0, SubmarineScene.DoorFrame(hatch));

		Run(SURFACE);
		Assert.Equal(0, Env.Depth);
	}

	[Fact]
	public void DoorOpensPausesHimAndClosesAgain()
	{
		var door = m_Scene.m_Doors[1];
		Run(Room(2));
		var walk = Frames(2, () => (Frame: SubmarineScene.DoorFrame(door), Diver.IsMoving));
		int opening = walk.FindIndex(w => w.Frame > 0);
		int open = walk.FindIndex(w => w.Frame == 4);
		// opening is the first frame with the door past frame 0, and the open frame must follow
		// within 10 frames, or 0.2 seconds.
		Assert.InRange(open, opening + 1, opening + 10);
		// Paused for half a second at the door, then on his way again.
		Assert.True(walk[opening + 20].IsMoving);
		Assert.False(walk.Last().IsMoving);
		Assert.Equal(0, walk.Last().Frame);
		// He must be seen walking with the door shut again after it was open, not only at the end
		// of the walk.
		Assert.Contains(walk.Skip(open), w => w.Frame == 0 && w.IsMoving);
	}

	[Fact]
	public void DepthChargesFallAndReturnToThePool()
	{
		// Each "space" is a press frame followed by a release frame, so every such command counts
		// as a separate key press.
		Run("space");
		var dropped = m_Scene.Charges.Single(c => c.State == DepthCharge.ChargeState.FALLING);
		Assert.InRange(dropped.transform.localPosition.y, Env.SkyHeight - 0.2f, Env.SkyHeight);

		Run("space", "space", "wait 0.5", "space");
		Assert.All(m_Scene.Charges, c => Assert.Equal(DepthCharge.ChargeState.FALLING, c.State));
		Assert.All(m_Scene.Charges, c => Assert.True(c.transform.localPosition.y < Env.SkyHeight - 1));

		// At DepthCharge's 3 units a second, six seconds is 18 units of fall.
		Run("wait 6");
		Assert.All(m_Scene.Charges, c => {
			Assert.Equal(DepthCharge.ChargeState.OFF, c.State);
			Assert.False(c.gameObject.activeInHierarchy);
			Assert.True(c.transform.localPosition.y < Env.WaterDepth);
		});
	}

	[Fact]
	public void CloudsAndFishDriftAndComeBackAtTheEdge()
	{
		var clouds = m_Scene.SpeedObjects("Cloud");
		var fish = m_Scene.SpeedObjects("Fish");
		Assert.All(clouds, c => Assert.InRange(c.transform.localPosition.y, 1.5f, Env.SkyHeight));
		Assert.All(fish, f => Assert.InRange(f.transform.localPosition.y, Env.WaterDepth, -1));
		Assert.All(clouds.Concat(fish), o => Assert.True(o.IsSpawned && o.gameObject.activeInHierarchy));

		Run(Speed(1));
		var cloud = clouds[0];
		// A cloud must stay within the view's half-width plus its own width. SpriteRenderer.bounds
		// scales the blank 0.02 size by the prefab's x scale of 50, so that width is 1 unit.
		float edge = Env.WorldWidth + cloud.GetComponent<SpriteRenderer>().bounds.size.x;
		var xs = Frames(6, () => cloud.transform.position.x);
		Assert.All(xs, x => Assert.InRange(x, -edge, edge));
		// The test takes the first drop in x as the point where the cloud went back to the far
		// edge.
		int back = Enumerable.Range(1, xs.Count - 1).First(i => xs[i] < xs[i - 1]);
		Assert.True(xs[back - 1] > edge - 0.1f && xs[back] < -edge + 0.1f);
	}

	[Fact]
	public void SubmergedPartsFollowTheDepth()
	{
		var animator = m_Scene.m_Sonar.GetComponent<Animator>();
		var wakes = m_Scene.m_WakeGroup.m_Wakes;
		System.Func<int, float> alpha = i => ((SpriteRenderer)wakes[i].m_Animators[0].renderer).color.a;

		Run(Speed(0.6f));
		Assert.True(wakes[2].m_Animators[0].renderer.enabled);
		Assert.False(wakes[1].m_Animators[0].renderer.enabled || wakes[3].m_Animators[0].renderer.enabled);

		Run(DIVE, "wait 0.3");
		Assert.Equal(1, m_Scene.m_RedLight.GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(0, alpha(2));
		Run("wait 4.8");
		// The stub's Animator resets time only in Play. A time of at most 0.3 seconds therefore
		// means the sonar animation was restarted within the last few frames.
		Assert.InRange(animator.time, 0, 0.3f);

		Run(SURFACE, "wait 0.3");
		Assert.Equal(0, m_Scene.m_RedLight.GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(1, alpha(2));
		Run("wait 6");
		Assert.True(animator.time > 6);
	}

	[Fact]
	public void MorseMachinePlaysForItsSetTimeOnACrossing()
	{
		var morse = m_Scene.m_Morse.GetComponent<Animator>();
		var engine = m_Scene.m_SpeedAnimation;
		Assert.False(engine.renderer.enabled);
		Assert.Equal(0, engine.GetComponent<Animator>().speed);

		// The first frame counts as a depth crossing.
		Run("wait 5.9");
		Assert.Equal(1, morse.speed);
		Run("wait 0.2");
		Assert.Equal(0, morse.speed);
		// Time 0 with speed 0 means a Play call reset the machine after it last ran, because the
		// stub resets time nowhere else.
		Assert.Equal(0, morse.time);

		// 0.6 crosses 0.25 and 0.5 in one frame: the later crossing's time wins.
		Run(Speed(0.6f), "wait 7.3");
		Assert.Equal(1, morse.speed);
		Run("wait 0.3");
		Assert.Equal(0, morse.speed);
		Assert.True(engine.renderer.enabled);
		Assert.Equal(0.6f, engine.GetComponent<Animator>().speed, 2);
	}
}
