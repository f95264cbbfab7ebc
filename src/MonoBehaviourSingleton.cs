using UnityEngine;

/// <summary>
/// Base singleton class derived from MonoBehaviour. Use this elsewhere when you don't want the object to 
/// persist between levels!
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// One field per closed generic type, so each T gets its own instance.
    /// </summary>
    private static MonoBehaviour s_Instance = null;

    public static T Instance
    {
        get { return (T)s_Instance; }
    }

    protected virtual void Awake()
    {
        // A second instance is logged but still replaces the first; the last Awake wins.
        if (s_Instance != null)
            Debug.LogError("Previous instance of " + this.GetType().ToString() + " has not been destroyed!");
        s_Instance = this;
    }
}
