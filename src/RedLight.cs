/*
 * Fades a white sprite's alpha toward 1 while submerged (depth not 0) and toward 0 at the surface,
 * taking m_TransitionTime for a full fade.
 */
using UnityEngine;


public class RedLight : MonoBehaviour {
	
	public float m_TransitionTime = 0.25f;

	private SpriteRenderer m_Sprite;
	
	private float m_Brightness;

	void Start()
	{
		m_Sprite = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		Color c = Color.white;

		float delta = Environment.Instance.Depth != 0 ? 1.0f : -1.0f;

		// Each frame adds deltaTime / m_TransitionTime. At 60 fps with 0.25 s this is about 0.067,
		// clamped to the 0 to 1 range.
		m_Brightness = Mathf.Clamp01(m_Brightness + (delta * Time.deltaTime / m_TransitionTime));
		

		c.a = m_Brightness;
		m_Sprite.color = c;
	}
}
