/*
 * Shows the wake whose index matches the environment's speed. It fades every wake in at
 * m_FadeSpeed per second while Depth is zero, and out otherwise.
 */
using UnityEngine;

public class WakeGroup : MonoBehaviour
{
	public Wake[] m_Wakes;

	public float m_FadeSpeed = 4f;

	private float m_TransparencyMul = 1f;

	private void Update()
	{
		// With 4 wakes, a speed of 0.6 gives floor(2.4), which is 2. A speed of 1 gives 4, which
		// is clamped to 3.
		int visibleIndex = Mathf.Min(m_Wakes.Length - 1, Mathf.FloorToInt(Environment.Instance.Speed * m_Wakes.Length));
		for (int i = 0; i < m_Wakes.Length; i++)
		{
			m_Wakes[i].SetVisible(i == visibleIndex);
			m_Wakes[i].SetTransparency(m_TransparencyMul);
		}
		if (Environment.Instance.Depth == 0f)
		{
			if (m_TransparencyMul < 1f)
			{
				m_TransparencyMul = Mathf.Min(1f, m_TransparencyMul + Time.deltaTime * m_FadeSpeed);
			}
		}
		else if (m_TransparencyMul > 0f)
		{
			m_TransparencyMul = Mathf.Max(0f, m_TransparencyMul - Time.deltaTime * m_FadeSpeed);
		}
	}
}
