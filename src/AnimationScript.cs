/*
 * Caches the sibling Animator and freezes it at speed zero, so subclasses start from a stopped
 * animation.
 */
using UnityEngine;

public class AnimationScript : MonoBehaviour {

	public bool m_AnimateOnStart;

	protected Animator m_Animator;
	
	protected virtual void Start()
	{
		m_Animator = GetComponent<Animator>();
		m_Animator.speed = 0;
	}
}
