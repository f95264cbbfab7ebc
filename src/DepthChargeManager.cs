/*
 * Pre-instantiates a fixed pool of depth charges as children at Start. Pressing Space launches the
 * first one whose state is OFF from x 0 at the sky height, and the press is ignored if every
 * charge is busy.
 */
using UnityEngine;

public class DepthChargeManager : MonoBehaviour {

	public GameObject m_Prefab;
	public int m_ChargeCount = 3;

	private DepthCharge[] m_Charges;

	void Start()
	{
		m_Charges = new DepthCharge[m_ChargeCount];
		for(int i=0; i<m_ChargeCount; ++i)
		{
			var g = (GameObject)Instantiate(m_Prefab);
			g.transform.parent = transform;
			m_Charges[i] = g.GetComponent<DepthCharge>();
		}
	}
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			SpawnDepthCharge(new Vector3(0, Environment.Instance.SkyHeight, 0));
		}	
	}

	void SpawnDepthCharge(Vector3 position)
	{
		// Scans in array order, so lower-indexed charges are reused first.
		foreach(var charge in m_Charges)
		{
			if(charge.State == DepthCharge.ChargeState.OFF)
			{
				charge.Spawn(position);
				return;
			}
		}
	}
}
