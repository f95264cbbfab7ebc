/*
 * Sets animator playback speed from Environment.Speed, interpolated between a minimum and maximum,
 * and can freeze or hide the object at zero speed.
 */
using UnityEngine;

public class SpeedAnimation : AnimationScript {
	
	public float m_MinAnimSpeed = 0.0f;
	public float m_MaxAnimSpeed = 1.0f;
	public bool m_StopAtSpeedZero = true;
	public bool m_HideAtSpeedZero;

	void Update()
	{
		// Re-enabled every frame, so the object reappears as soon as speed leaves 0.
		gameObject.renderer.enabled = true;

		// For example, with a range of 0.2 to 1 and a speed of 0.5, this gives 0.6.
		m_Animator.speed = Mathf.Lerp(m_MinAnimSpeed, m_MaxAnimSpeed, Environment.Instance.Speed);
		
		if(m_StopAtSpeedZero && Environment.Instance.Speed == 0)
			m_Animator.speed = 0;

		if(m_HideAtSpeedZero && Environment.Instance.Speed == 0)
			gameObject.renderer.enabled = false;
	}
}
