// Stand-in for FMOD Studio's Unity emitter, not FMOD itself: no sound is played. Each event parameter
// keeps the last value it was told, so that the host can show what the sound would do.
using System.Collections.Generic;
using UnityEngine;

namespace FMOD.Studio
{
	public class ParameterInstance
	{
		public float Value { get; private set; }

		public void setValue(float value)
		{
			Value = value;
		}
	}
}

public class FMOD_StudioEventEmitter : MonoBehaviour
{
	private readonly Dictionary<string, FMOD.Studio.ParameterInstance> m_Parameters = new Dictionary<string, FMOD.Studio.ParameterInstance>();

	/// <summary>One instance per parameter name.</summary>
	public FMOD.Studio.ParameterInstance getParameter(string name)
	{
		if(!m_Parameters.ContainsKey(name))
			m_Parameters[name] = new FMOD.Studio.ParameterInstance();
		return m_Parameters[name];
	}
}
