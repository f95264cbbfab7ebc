/*
 * Tracks whether the door should be open each frame. By default it opens when the character is
 * within 0.5 units, and subclasses such as Hatch override the test.
 */
using UnityEngine;

public class Door : AnimationScript {

	private bool m_IsOpen;

	
	virtual protected bool ShouldBeOpen()
	{
		var charPos = Character.Instance.transform.position;
		return Vector3.Distance(charPos, transform.position) < 0.5f;
	}

	protected override void Start()
	{
		base.Start();
	}

	void Update()
	{
		bool open = ShouldBeOpen();

		// Only transitions change the flag, so steady states cost nothing.
		if(open && !m_IsOpen)
		{
			m_IsOpen = true;
		}
		else if(!open && m_IsOpen)
		{
			m_IsOpen = false;
		}
	}
}
