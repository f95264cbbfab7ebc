/*
 * Drives two propeller-and-bubble animator pairs from Environment.Speed. Below m_SwitchPoint only
 * the slow pair shows, and at or above it only the fast pair shows. At speed 0 the slow propeller
 * stays visible but frozen, without bubbles. Each pair receives its own 0 to 1 slice of the speed
 * range.
 */
using UnityEngine;

public class Propeller : MonoBehaviour {
	
	[System.Serializable]
	public class SpeedGroupData
	{
		public Animator m_Prop;
		public Animator m_Bubbles;
	
		/// <summary>
		/// Vector3.one converts to (1, 1), so the default range gives a constant speed of 1.
		/// </summary>
		public Vector2 m_PropSpeedRange = Vector3.one;
		public Vector2 m_BubbleSpeedRange = Vector3.one;

		public void SetVisible(bool visible)
		{
			m_Prop.renderer.enabled = visible;
			m_Bubbles.renderer.enabled = visible;
		}

		public void SetPropStopped()
		{
			m_Prop.renderer.enabled = true;
			m_Bubbles.renderer.enabled = false;
			m_Prop.speed = 0.0f;
		}

		public void SetSpeed(float speed)
		{
			// Maps 0 to 1 into the configured range. For example, 0.5 in a range of (0.2, 1) gives
			// 0.6.
			m_Prop.speed = Mathf.Lerp(m_PropSpeedRange.x, m_PropSpeedRange.y, speed);
			m_Bubbles.speed = Mathf.Lerp(m_BubbleSpeedRange.x, m_BubbleSpeedRange.y, speed);
		}
	}

	public SpeedGroupData m_SpeedGroupFast;
	public SpeedGroupData m_SpeedGroupSlow;

	public float m_SwitchPoint = 0.5f;
	
	void Update () 
	{
		if(Environment.Instance.Speed == 0)
		{
			m_SpeedGroupFast.SetVisible(false);
			m_SpeedGroupSlow.SetPropStopped();
		}
		else if(Environment.Instance.Speed < m_SwitchPoint)
		{
			m_SpeedGroupFast.SetVisible(false);
			m_SpeedGroupSlow.SetVisible(true);
			// Rescales the speed into the slow band. With a switch point of 0.5, a speed of 0.25
			// gives 0.5.
			m_SpeedGroupSlow.SetSpeed(Environment.Instance.Speed / m_SwitchPoint);
		}
		else
		{
			m_SpeedGroupFast.SetVisible(true);
			m_SpeedGroupSlow.SetVisible(false);
			// Rescales the speed into the fast band. With a switch point of 0.5, a speed of 0.75
			// gives (0.25) / (0.5) = 0.5.
			m_SpeedGroupFast.SetSpeed((Environment.Instance.Speed - m_SwitchPoint) / (1.0f - m_SwitchPoint));
		}

	}
}
