/*
 * A walkable room bounded by its BoxCollider2D. Start places the left and right door points at the
 * collider's edges, and GetValidPosition clamps a clicked point into the room's interior.
 * RoomManager walks rooms by Index.
 */
using UnityEngine;

public class Room : MonoBehaviour {

	protected const float CHAR_MARGIN = 0.3f;

	public int m_Index;

	private Vector3 m_DoorPositionLeft;
	private Vector3 m_DoorPositionRight;

	private BoxCollider2D m_Collider;

	public int Index
	{
		get { return m_Index; }
	}

	public Vector3 DoorPositionLeft
	{
		get { return m_DoorPositionLeft; }
	}

	public Vector3 DoorPositionRight
	{
		get { return m_DoorPositionRight; }
	}

	/// <summary>
	/// Relies on Start having cached m_Collider.
	/// </summary>
	public virtual Vector3 GetValidPosition(Vector3 position)
	{
		Vector3 relative = position - transform.position;

		// Keeps the character CHAR_MARGIN in from each wall. A collider 2 wide gives an x range of
		// ±0.7 around the room.
		float width = (m_Collider.size.x * 0.5f) - CHAR_MARGIN;
		float height = (transform.parent.localScale.y * 0.5f) - CHAR_MARGIN;

		relative.x = Mathf.Clamp(relative.x, -width, width);
		// The vertical range is asymmetric. A parent y scale of 2 gives a height of 0.7, so y runs
		// from -0.6 to 0.5.
		relative.y = Mathf.Clamp(relative.y, -height + 0.1f, height - 0.2f);
		
		return relative + transform.position;
	}

	void Start()
	{
		m_Collider = GetComponent<BoxCollider2D>();

		// Both door points are at a fixed y of -0.5, with x taken from the collider's half-width.
		m_DoorPositionLeft.y = m_DoorPositionRight.y = -0.5f;

		float x = transform.position.x;
		float width = m_Collider.size.x * 0.5f;

		m_DoorPositionLeft.x = x - width;
		m_DoorPositionRight.x = x + width;

	}

}
