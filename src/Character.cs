/*
 * Walks the character one fixed step at a time toward the target set by MoveTo, and calls
 * RoomManager.OnMovementEnd on arrival so walks through several rooms can continue. The logical
 * position is kept in m_CurrentPosition. The transform trails it through SetPosition, which also
 * faces the sprite and feeds SoundManager.
 */
using UnityEngine;

public class Character : MonoBehaviourSingleton<Character> {
	
	public RoomFront m_FrontRoom;
	public float m_SufaceLevel = 0.1f;
	public float m_MovementSpeed = 6.0f;
	public float m_SmoothingAmount = 0.8f;

	private Vector3 m_CurrentPosition = Vector3.zero;
	private Vector3 m_PendingPosition = Vector3.zero;

	private bool m_IsMoving;
	private float m_PauseTimer;

	public bool IsMoving
	{
		get { return m_IsMoving; }
	}

	public bool CanDive()
	{
		// Reads the smoothed transform position, not the logical one, so it can lag just after a
		// move.
		return transform.position.y < m_SufaceLevel;
	}

	public void ForceEnterSub()
	{
		MoveTo(m_FrontRoom.GetCentrePosition());
	}

	public void MoveTo(Vector3 position)
	{
		m_IsMoving = true;
		m_PendingPosition = position;
	}

	public void Pause(float time)
	{
		m_PauseTimer = time;
	}

	void Start()
	{
		m_CurrentPosition = transform.position;
		SoundManager.Instance.SetPosition(m_CurrentPosition);
	}

	void FixedUpdate()
	{
		if(m_PauseTimer > 0)
			m_PauseTimer -= Time.fixedDeltaTime;
		else
		{
			if(m_IsMoving)
			{
				// The step length is m_MovementSpeed per fixed step and is not scaled by time.
				// Arrival is detected one step after MoveTowards lands exactly on the target.
				Vector3 target = Vector3.MoveTowards(m_CurrentPosition, m_PendingPosition, m_MovementSpeed);

				if(Vector3.Distance(target, m_CurrentPosition) < 0.001f)
				{
					m_CurrentPosition = m_PendingPosition;
					m_IsMoving = false;

					RoomManager.Instance.OnMovementEnd();
				}
				else
				{	
					m_CurrentPosition = target;
				}

			}
			else if(RoomManager.Instance.CurrentRoom == m_FrontRoom && Environment.Instance.Depth == 0 && CanDive()) 
			{
				// The character is idle in the front room at the surface and below m_SufaceLevel,
				// so it heads for the hatch.
				MoveTo(m_FrontRoom.GetHatchPosition());
			}			

		}
		
		SetPosition(m_CurrentPosition);
	}

	void SetPosition(Vector3 position)
	{
		Vector3 prevPos = transform.position;
		
		if(prevPos == position)
			return;

		float xDiff = position.x - prevPos.x;
		
		transform.localScale =  new Vector3(xDiff > 0 ? -1 : 1, 1, 1);

		// Keeps 80% of the old position with the default smoothing: moving from x 0 toward x 1,
		// the transform reaches 0.2 on this step.
		Vector3 smoothPos = Vector3.Lerp(position, prevPos, m_SmoothingAmount);
		SoundManager.Instance.SetPosition(smoothPos);

		transform.position = smoothPos;
		
	}
}
