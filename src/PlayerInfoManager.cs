using UnityEngine;

/// <summary>
/// Holds a sound flag only in memory; nothing here persists it, and it starts true on each run.
/// </summary>
public class PlayerInfoManager : SingletonMonoBehaviour<PlayerInfoManager>
{ 
    bool m_isSound=true;

    public bool IsSound
    {
        get { return m_isSound; }
        set { m_isSound = value; }
    }

    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
