/*
 * Forwards depth, speed and the character's x to parameters of one FMOD Studio event emitter,
 * scaled to 0 to 100. The parameters are looked up at Start, and each setter does nothing while
 * its parameter is null.
 */
using UnityEngine;

public class SoundManager : MonoBehaviourSingleton<SoundManager> {

	public FMOD_StudioEventEmitter m_TestEmitter;

	private FMOD.Studio.ParameterInstance m_DepthParameter;
	private FMOD.Studio.ParameterInstance m_SpeedParameter;
	private FMOD.Studio.ParameterInstance m_PositionParameter;

	public void SetDepth(float depth)
	{
		// Maps the 0 to 1 slider onto 0 to 100, so 0.35 gives 35.
		if(m_DepthParameter != null)
			m_DepthParameter.setValue(depth * 100);
	}

	public void SetSpeed(float speed)
	{
		if(m_SpeedParameter != null)
			m_SpeedParameter.setValue(speed * 100);
	}

	public void SetPosition(Vector3 position)
	{
		if(m_PositionParameter != null)
		{
			const float centre = -0.3f;
			const float width = 7.8f;
			
			// Maps x across a 7.8-unit span centred on -0.3: x = -4.2 gives 0, x = 3.6 gives
			// 100.
			const float posMultiplier = 100 / width;
			
			float xPos = position.x;
			xPos += -centre + width * 0.5f;
			xPos *= posMultiplier;
			
			// Positions outside the span are held at the ends of the range.
			m_PositionParameter.setValue(Mathf.Clamp(xPos, 0, 100));
		}
	}

	void Start()
	{
		// Setters called before this Start, such as Character.Start, see null parameters and skip.
		m_DepthParameter = m_TestEmitter.getParameter("Depth");
		m_SpeedParameter = m_TestEmitter.getParameter("Speed");
		m_PositionParameter = m_TestEmitter.getParameter("Position");
	}
	
	
}
