/*
 * Drives the wake sprites: steady animators with slightly randomized playback speed, plus an
 * optional moving sprite that drifts, shrinks and fades over a repeating one-second cycle. Callers
 * set its visibility and a transparency multiplier.
 */
using UnityEngine;

public class Wake : MonoBehaviour
{
	public Animator[] m_Animators;

	public Animator m_Moving;

	private float m_Timer;

	private Vector3 m_MoveStart;

	private float m_TransparencyMul = 1f;

	public void SetVisible(bool visible)
	{
		foreach (Animator animator in m_Animators)
		{
			animator.renderer.enabled = visible;
		}
		if (m_Moving != null)
		{
			m_Moving.renderer.enabled = visible;
		}
	}

	public void SetTransparency(float trans)
	{
		m_TransparencyMul = trans;
	}

	private void Start()
	{
		foreach (Animator animator in m_Animators)
		{
			animator.speed = Random.Range(0.9f, 1.1f);
		}
		if (m_Moving != null)
		{
			m_MoveStart = m_Moving.transform.localPosition;
		}
	}

	private void Update()
	{
		if (m_Moving != null)
		{
			// The timer counts down from 1 to 0 and then wraps back to 1. It starts at 0, so the
			// first frame resets it.
			m_Timer -= Time.deltaTime;
			if (m_Timer < 0f)
			{
				m_Timer = 1f;
			}
			((SpriteRenderer)m_Moving.renderer).color = new Color(1f, 1f, 1f, m_Timer * m_TransparencyMul);
			Vector3 drift = Vector3.right * Environment.Instance.Speed + Vector3.down * 0.1f;
			// At a timer of 0.25, the sprite is 75% of the way along the drift, at scale 0.25 and
			// alpha 0.25 times the multiplier.
			drift *= 1f - m_Timer;
			m_Moving.transform.localPosition = m_MoveStart + drift;
			m_Moving.transform.localScale = Vector3.one * m_Timer;
		}
		foreach (Animator animator in m_Animators)
		{
			((SpriteRenderer)animator.renderer).color = new Color(1f, 1f, 1f, m_TransparencyMul);
		}
	}
}
