/*
 * Keeps two pools of moving background objects, clouds and fish, and creates copies of their
 * prefabs under this object. Start narrows the cloud and fish height ranges from Environment, then
 * fills both pools and scatters each copy across the world width. Every frame, any copy that is no
 * longer spawned is respawned at the right edge with a new random height and speed.
 */
using System;
using UnityEngine;

public class SpeedObjectManager : MonoBehaviour
{
	[Serializable]
	public class ObjectGroupData
	{
		public int m_RepeatCount = 1;

		public Vector2 m_HeightRange;

		public Vector2 m_SpeedRange;

		public SpeedObject[] m_Prefabs;

		private SpeedObject[] m_Instances;

		public void Init(Transform parent)
		{
			// There is one slot per copy, grouped by prefab: 3 prefabs with a repeat count of 2
			// give 6 instances, and both copies of prefab 0 come first.
			m_Instances = new SpeedObject[m_Prefabs.Length * m_RepeatCount];
			int index = 0;
			for (int i = 0; i < m_Prefabs.Length; i++)
			{
				for (int j = 0; j < m_RepeatCount; j++)
				{
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(m_Prefabs[i].gameObject);
					gameObject.transform.parent = parent;
					m_Instances[index] = gameObject.GetComponent<SpeedObject>();
					index++;
				}
			}
			foreach (SpeedObject obj in m_Instances)
			{
				obj.Init();
				float x = UnityEngine.Random.Range(-Environment.Instance.WorldWidth, Environment.Instance.WorldWidth);
				obj.Spawn(x, UnityEngine.Random.Range(m_HeightRange.x, m_HeightRange.y), UnityEngine.Random.Range(m_SpeedRange.x, m_SpeedRange.y));
			}
		}

		public void Update()
		{
			foreach (SpeedObject speedObject in m_Instances)
			{
				if (!speedObject.IsSpawned)
				{
					speedObject.Spawn(Environment.Instance.WorldWidth, UnityEngine.Random.Range(m_HeightRange.x, m_HeightRange.y), UnityEngine.Random.Range(m_SpeedRange.x, m_SpeedRange.y));
				}
			}
		}
	}

	public ObjectGroupData m_CloudData;

	public ObjectGroupData m_FishData;

	private void Start()
	{
		// These lines must run before Init, because Init spawns copies using these ranges.
		m_CloudData.m_HeightRange.y = Environment.Instance.SkyHeight;
		m_FishData.m_HeightRange.x = Environment.Instance.WaterDepth;
		m_CloudData.Init(transform);
		m_FishData.Init(transform);
	}

	private void Update()
	{
		m_CloudData.Update();
		m_FishData.Update();
	}
}
