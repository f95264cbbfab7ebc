/*
 * A poolable background object. Spawn places and activates it, and Update scrolls it by its own
 * speed against the sub's speed until it leaves the world, then deactivates it. Init must run
 * before Spawn, because m_SpriteWidth stays 0 until then.
 */
using UnityEngine;

public class SpeedObject : MonoBehaviour {

	public float m_BaseSpeed;

	public bool m_CanFlip;

	float m_SpriteWidth;

	bool m_IsSpawned;
	public bool IsSpawned
	{
		get {
			return m_IsSpawned;
		}
	}

	public void Spawn(float x, float y, float speed)
	{
		m_IsSpawned = true;

		// Starts one sprite width beyond x so the object enters from off its edge.
		Vector3 pos = new Vector3(x + m_SpriteWidth, y, 0);

        Vector3 scale = transform.localScale;
		scale.x = Mathf.Abs(scale.x);

		// A coin flip mirrors the start side, the direction of travel and the facing together.
		if(m_CanFlip && Random.Range(0,2) == 0)
		{
			pos.x *= -1;
			speed *= -1;
			scale.x *= -1;
		}

		// If the sub outruns its new speed, it enters from the other side; a flipped one
		// already drifts the sub's way.
		if(speed > 0 && (speed - Environment.Instance.SubSpeed) < 0)
		{
			pos.x *= -1;
		}

		transform.localPosition = pos;
		transform.localScale = scale;
		m_BaseSpeed = speed;
		gameObject.SetActive(true);
	}

	public void Init()
	{
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();

		m_SpriteWidth = sprite.bounds.size.x;
	}

	void Update () 
	{
		Vector3 pos = transform.position;
		// Net motion is the sub's speed minus the object's own speed. With a base of 2 and a
		// SubSpeed of 3, the object drifts right at 1 unit per second.
		pos += Vector3.left * m_BaseSpeed * Time.deltaTime;
		pos += Vector3.right * Environment.Instance.SubSpeed * Time.deltaTime;


		float border = Environment.Instance.WorldWidth + m_SpriteWidth;

		// The object despawns once it is a full sprite width past either world edge.
		if(Mathf.Abs(pos.x) > border)
		{
			Despawn();
		}
		else
		{
			transform.position = pos;
		}

	}
		

	void Despawn()
	{
		m_IsSpawned = false;
		gameObject.SetActive(false);
	}
}
