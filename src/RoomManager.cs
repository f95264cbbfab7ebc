/*
 * Turns mouse clicks into walks through the room chain. It moves the character one doorway at a
 * time and advances the current room each time Character reports arrival through OnMovementEnd.
 * m_Rooms must be ordered so that each room's Index is its array position. When the character
 * can't dive, other rooms are reached by first walking to the front room's centre.
 */
using UnityEngine;

public class RoomManager : MonoBehaviourSingleton<RoomManager> {
	
	public Room[] m_Rooms;
	public Room m_StartingRoom;

	private Room m_CurrentRoom;
	private Room m_PendingRoom;

	private Vector3 m_PendingPosition = Vector3.zero;

	private bool m_ExitingFrontRoom;

	public Room CurrentRoom
	{
		get { return m_CurrentRoom; }
	}

	public void OnMovementEnd()
	{
		//this check is to make sure you can't
		//get out the back doors when the water
		//level is raised to forbidding 
		if(Character.Instance.CanDive() && Environment.Instance.Depth == 0 && m_CurrentRoom.Index == 0)
		{
			// This MoveTo can be replaced by the pending-room branch below, because MoveTo only
			// overwrites the target.
			Character.Instance.MoveTo(((RoomFront)m_CurrentRoom).GetHatchPosition());
		}

		if(m_PendingRoom != null) // we have yet to reach our destination!
		{
			if(m_CurrentRoom.Index == 0 && m_ExitingFrontRoom)
			{
				// The character has reached the front room's centre and now heads for the doorway
				// toward the target.
				Character.Instance.MoveTo(GetNextDoorway(m_PendingRoom));
				m_ExitingFrontRoom = false;
			}
			else // once we are in the body, we can retrieve the next room!
			{
				// Steps one index toward the target. For example, going from room 1 to room 3
				// passes through room 2, and each doorway arrival makes the next room current.
				int nextIndex = m_PendingRoom.Index >= m_CurrentRoom.Index ?
								m_CurrentRoom.Index + 1 : m_CurrentRoom.Index - 1;

			
				m_CurrentRoom = m_Rooms[nextIndex];
			
				if(m_CurrentRoom == m_PendingRoom)
				{
					// The final room is reached, so the character walks to the clicked point
					// clamped inside it and the walk ends.
					Character.Instance.MoveTo(m_CurrentRoom.GetValidPosition(m_PendingPosition));
					m_PendingRoom = null;
				}
				else
				{
					Character.Instance.MoveTo(GetNextDoorway(m_PendingRoom));
				}
			}
		}
	}

	void Start()
	{
		m_CurrentRoom = m_StartingRoom;
	}


	void Update()
	{
		if(Input.GetMouseButtonUp(0))
		{
			var pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pos.z = 0;
			
			Room r = GetRoom(pos);

			if(r != null)
			{
				// Any click on a room cancels an unfinished walk, even if it is then rejected.
				m_PendingRoom = null;

				if(r.Index == 0 && !Character.Instance.CanDive()) 
					return;

				if(r == m_CurrentRoom)
				{
					Character.Instance.MoveTo(r.GetValidPosition(pos));
				}
				else
				{
					m_PendingPosition = pos;
					m_PendingRoom = r;

					if(!Character.Instance.CanDive())
					{
						// Casts on the assumption that the current room is the RoomFront whenever
						// the character can't dive; any other room type makes the cast throw.
						Character.Instance.MoveTo(((RoomFront)m_CurrentRoom).GetCentrePosition());
						m_ExitingFrontRoom = true;
					}
					else
					{
						Character.Instance.MoveTo(GetNextDoorway(r));
					}
				}
			}
		}
	}


	Vector3 GetNextDoorway(Room targetRoom)
	{
		// Ties go right, so a target equal to the current index uses the right door.
		return targetRoom.Index >= m_CurrentRoom.Index ? 
			m_CurrentRoom.DoorPositionRight : m_CurrentRoom.DoorPositionLeft;
	}

	Room GetRoom(Vector3 position)
	{
		// A zero-direction raycast acts as a point query at the click. A collider without a Room
		// component yields null.
		RaycastHit2D hit = Physics2D.Raycast(position, Vector2.zero);

		if(hit)
		{
			return hit.collider.GetComponent<Room>();
		}

		return null;
	}

}
