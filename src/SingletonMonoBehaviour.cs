/*
 * Gives each subclass T one static instance, found lazily with FindObjectOfType and cached. Awake
 * destroys any object whose component is not that cached instance.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T s_Instance;

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = (T)FindObjectOfType(typeof(T));
                if (s_Instance == null)
                    Debug.LogError("" + typeof(T) + " is nothing");
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// Reports only the cached field and never searches the scene, so it is false until Instance
    /// has been read.
    /// </summary>
    public static bool isInstance
    {
        get
        {
            if (null != s_Instance) return true;
            else return false;
        }
    }

    protected void Awake()
    {
        CheckInstance();
    }

    protected bool CheckInstance()
    {
        if (this == Instance)
            return true;
        Destroy(this.gameObject);

        return false;
    }
}
