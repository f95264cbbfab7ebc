/*
 * Owns the submarine's depth and speed, both 0 to 1, set from the on-screen GUI sliders. It sizes
 * the camera and water at Start, moves its own transform up by depth every fixed step, and eases
 * toward the requested depth. Character.CanDive gates every depth change, and SoundManager
 * receives the slider values.
 */
using UnityEngine;

public class Environment : MonoBehaviourSingleton<Environment> {

	private const float SLIDER_WIDTH = 46.0f;

	public Camera m_MainCamera;
	public SpriteRenderer m_WaterSprite;
	public float m_MaxSubSpeed = 3.0f;
	public GUISkin m_GUISkin;

	private float m_Depth;
	private float m_Speed;

	private float m_PendingDepth;

	private float m_WorldWidth = 6.0f;
	private float m_SkyHeight = 6.0f;
	private float m_WaterDepth = 6.0f;
	private float m_WaterMovementRange = 1.5f;

	private Rect m_DepthSliderRect;
	private Rect m_SpeedSliderRect;

	private float m_MinHeight;

	public float Depth
	{
		get { return m_Depth; }
	}

	public float Speed
	{
		get { return m_Speed; }
	}

	public float WorldWidth
	{
		get { return m_WorldWidth; }
	}

	public float SkyHeight
	{
		get { return m_SkyHeight; }
	}

	public float WaterDepth
	{
		get { return m_WaterDepth; }
	}

	public float SubSpeed
	{
		get { return m_MaxSubSpeed * m_Speed; }
	}

	void Start()
	{
		m_MinHeight = transform.position.y;

		// Sets the half-height to half-width divided by aspect, so the visible half-width equals
		// m_WorldWidth. With a 16:9 aspect this is 6 / 1.778 ≈ 3.375.
		m_MainCamera.orthographicSize = m_WorldWidth / m_MainCamera.aspect;

		var camPos = m_MainCamera.transform.position;
		float topScreen = camPos.y + m_MainCamera.orthographicSize;
		float waterLine = m_WaterSprite.bounds.max.y;

		// Twice the gap between the top of the screen and the waterline; at depth 1 the transform
		// rises by this amount.
		m_WaterMovementRange = (topScreen - waterLine) * 2;

		var waterScale = m_WaterSprite.transform.localScale;
		waterScale.y = (m_MainCamera.orthographicSize + m_WaterMovementRange * 0.25f) * 100;
		waterScale.x = m_WorldWidth * 100;

		m_WaterSprite.transform.localScale = waterScale;

		var waterPos = m_WaterSprite.transform.localPosition;
		waterPos.y = -waterScale.y / 100;

		m_WaterSprite.transform.localPosition = waterPos;

		m_SkyHeight = topScreen;
		m_WaterDepth = waterPos.y * 2;



		// slider rects
		float hw = 0.5f * Screen.width;
		float hh = 0.5f * Screen.height;
		// Pixel layout: a 400-pixel slider, vertically centred, at 95% of the screen width (hw +
		// 0.9 hw).
		m_DepthSliderRect = new Rect(hw + hw * 0.9f - SLIDER_WIDTH * 0.5f, hh - 200, SLIDER_WIDTH, 400);
		// A 756-pixel slider centred horizontally, then shifted left by 7.5% of the half-width.
		m_SpeedSliderRect = new Rect(hw - 378 + hw * -0.075f, hh + hw * 0.3f - SLIDER_WIDTH * 0.5f, 756, SLIDER_WIDTH);

	}

	void FixedUpdate()
	{

		if(m_PendingDepth != m_Depth)
		{
			if(Character.Instance.CanDive())
			{
				// Surfacing applies at once, while diving eases in.
				if(m_PendingDepth < m_Depth)
				{
					m_Depth = m_PendingDepth;
				}
				else
				{
					// Moves 10% of the remaining gap per step. Going from 0 to 1 gives 0.1, then
					// 0.19, then 0.271, and it snaps when within 0.001.
					m_Depth = Mathf.Lerp(m_Depth, m_PendingDepth, 0.1f);

					if(Mathf.Abs(m_PendingDepth - m_Depth) < 0.001f)
						m_Depth = m_PendingDepth;
				}
			}
			else
			{
				// The character is above the surface level. It is sent into the sub and depth is
				// held at 0, while m_PendingDepth is kept so this repeats each step until diving
				// is possible.
				Character.Instance.ForceEnterSub();
				m_Depth = 0;
			}
		}

		var pos = transform.position;
		pos.y = m_MinHeight + m_WaterMovementRange * m_Depth;
		transform.position = pos;
	}

	void OnGUI()
	{
		GUI.skin = m_GUISkin;

		float speed = m_Speed;
		float depth = m_PendingDepth;

		depth = GUI.VerticalSlider(m_DepthSliderRect, depth, 0, 1);
		speed = GUI.HorizontalSlider(m_SpeedSliderRect, speed, 0, 1.0f);

		if(depth != m_PendingDepth)
		{
			// A slider change applies immediately only if the character can dive and no easing is
			// under way; otherwise FixedUpdate takes over from m_PendingDepth.
			if(Character.Instance.CanDive() && m_PendingDepth == m_Depth)
			{
				m_Depth = depth;
				SoundManager.Instance.SetDepth(depth);
			}

			m_PendingDepth = depth;
		}

		if(speed != m_Speed)
		{
			m_Speed = speed;
			SoundManager.Instance.SetSpeed(speed);
		}
	}
}
