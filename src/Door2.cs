/*
 * Animates a door by showing one sprite at a time, stepping one frame per timer tick toward the
 * last frame while opening and back to frame 0 otherwise. Entering the activation range pauses the
 * character and latches m_IsOpening until the last frame is shown. The door then closes even if
 * the character stays, because opening only retriggers when the character re-enters the range. A
 * static flag shared by every Door2 whose SetStaticVariable is true reports whether any of them is
 * off frame 0.
 */
using UnityEngine;

public class Door2 : MonoBehaviour {
	
	public SpriteRenderer[] m_Sprites;
	public float m_AnimationLength = 0.1f;
	public float m_CharacterPauseLength = 0.5f;
	public float m_ActivationDistance = 0.5f;
	
	private int m_CurrentFrame;
	private float m_Timer;

	private bool m_IsOpening;
	private bool m_CharacterInRange;
	private static bool s_AnimationInProgress;
	
	virtual protected bool ShouldBeOpen()
	{
		var charPos = Character.Instance.transform.position;
		bool inRange = Vector3.Distance(charPos, transform.position) < m_ActivationDistance;

		// This is a rising edge only: standing in range for several frames pauses the character
		// once.
		if(inRange && !m_CharacterInRange && !m_IsOpening)
		{
		 	Character.Instance.Pause(m_CharacterPauseLength);
			m_IsOpening = true;
		}
		m_CharacterInRange = inRange;

		return m_IsOpening;
	}

	virtual protected bool SetStaticVariable
	{
		get { return true; }
	}

	public static bool AnimationInProgress
	{
		get { return s_AnimationInProgress; }
	}

	void Start()
	{
		SetFrame(0);
	}

	void Update()
	{
		if(m_Timer > 0)
		{
			m_Timer -= Time.deltaTime;
		}
		else
		{
			// Needs at least one sprite, because frame Length - 1 is the open pose.
			int desiredFrame = ShouldBeOpen()? m_Sprites.Length - 1 : 0;
			
			if(desiredFrame < m_CurrentFrame)
			{
				SetFrame(m_CurrentFrame - 1);
			}
			else if(desiredFrame > m_CurrentFrame)
			{
				SetFrame(m_CurrentFrame + 1);
			}
		
		}
		// Clearing the latch once the door is fully open makes the desired frame drop to 0, so the
		// door closes again.
		if(m_IsOpening && m_CurrentFrame == m_Sprites.Length - 1)
		{
			m_IsOpening = false;
		}
	}

	private void SetFrame(int frame)
	{
		m_CurrentFrame = frame;
		for(int i=0; i<m_Sprites.Length; ++i)
		{
			m_Sprites[i].enabled = (i == frame);
		}

		if(frame != 0)
		{
			// This spreads m_AnimationLength evenly over the frame steps. For example, 0.1 s with
			// 5 sprites gives 0.025 s per frame, and the timer is not set when landing on frame 0.
			m_Timer = m_AnimationLength / (m_Sprites.Length - 1);

			if(SetStaticVariable)
				s_AnimationInProgress = true;
		}
		else
		{
			if(SetStaticVariable)
				s_AnimationInProgress = false;
		}
	}
}
