/*
 * While submerged, restarts the sonar animation at full speed every 5 seconds. The timer starts at
 * 0, so the first play happens on the first submerged frame, and the timer pauses at the surface.
 */
using UnityEngine;

public class Sonar : AnimationScript {

	public float m_MinAnimSpeed = 0.0f;
	public float m_MaxAnimSpeed = 1.0f;

	private float m_Timer;

	void Update()
	{
		if(Environment.Instance.Depth > 0)
		{
			m_Timer -= Time.deltaTime;

			if(m_Timer < 0)
			{
				m_Animator.Play(null);
				m_Animator.speed = 1f;
				m_Timer = 5;
			}
		}
	}

}
