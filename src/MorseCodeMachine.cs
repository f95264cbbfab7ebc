/*
 * Plays the morse animation for a set time whenever depth crosses zero or speed crosses 0.25, 0.5,
 * 0.75 or reaches 1. It then freezes the animator when the timer runs out.
 */
using UnityEngine;

public class MorseCodeMachine : AnimationScript {

	public float m_DepthCodeTime = 6;
	public float m_SpeedCodeTime = 12;

	/// <summary>
	/// Starting at 1 means that a depth of 0 on the first frame counts as a crossing and plays the
	/// depth code.
	/// </summary>
	private float m_PrevDepth = 1;
	private float m_PrevSpeed;
	private float m_Timer;
	
	// Update is called once per frame
	void Update () {

		float speed = Environment.Instance.Speed;
		float depth = Environment.Instance.Depth;

		if((depth > 0) != (m_PrevDepth > 0))
		{
			Play(m_DepthCodeTime);
		}

		if ((speed > 0.25f) != (m_PrevSpeed > 0.25f)) 
		{
			// Several crossings in one frame each call Play, and the last call sets the timer. A
			// jump from 0 to 1 ends with 8.5 s.
			Play(11.5f);
		}

		if ((speed > 0.5f) != (m_PrevSpeed > 0.5f)) 
		{
			Play(7.5f);
		}
		
		if ((speed > 0.75f) != (m_PrevSpeed > 0.75f)) 
		{
			Play(11);
		}

		if (speed == 1 && m_PrevSpeed < 1) 
		{
			Play(8.5f);
		}
		
		m_PrevDepth = depth;
		m_PrevSpeed = speed;

		if(m_Timer > 0)
		{
			m_Timer -= Time.deltaTime;

			if(m_Timer <= 0)
			{
				m_Animator.speed = 0.0f;
				m_Animator.Play(null);
			}
		}
	}

	void Play(float time)
	{
		m_Timer = time;
		m_Animator.speed = 1.0f;
		m_Animator.Play(null);
	}
}
