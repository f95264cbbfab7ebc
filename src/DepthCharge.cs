using UnityEngine;

/// <summary>
/// A pooled charge: DepthChargeManager drops it, it falls, and below the water depth it goes back to
/// the pool, hidden.
/// </summary>
public class DepthCharge : MonoBehaviour {

	public enum ChargeState
	{
		OFF,
		FALLING
	}

	/// <summary>
	/// Units a second.
	/// </summary>
	public float m_FallSpeed = 3.0f;

	private ChargeState m_State;

	public ChargeState State
	{
		get { return m_State; }
	}

	public void Spawn(Vector3 position)
	{
		m_State = ChargeState.FALLING;
		transform.localPosition = position;
		gameObject.SetActive(true);
	}

	void Update()
	{
		var pos = transform.localPosition;
		pos.y -= m_FallSpeed * Time.deltaTime;
		transform.localPosition = pos;

		// The water depth is in the environment's space, as the charge's local height is.
		if(pos.y < Environment.Instance.WaterDepth)
		{
			m_State = ChargeState.OFF;
			gameObject.SetActive(false);
		}
	}
}
