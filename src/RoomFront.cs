/*
 * The front room pins the character to a single point, its centre offset by half of CHAR_MARGIN on
 * x and y. It also exposes the hatch position used for surfacing.
 */
using UnityEngine;


public class RoomFront : Room {
	
	public GameObject m_Hatch;

	public Vector3 GetCentrePosition()
	{
		return transform.position + new Vector3(CHAR_MARGIN, CHAR_MARGIN, 0) * 0.5f;
	}

	public Vector3 GetHatchPosition()
	{
		return m_Hatch.transform.position;
	}

	public override Vector3 GetValidPosition(Vector3 position)
	{
		// Ignores the requested point entirely.
		return GetCentrePosition();
	}
}
