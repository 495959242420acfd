using UnityEngine;

/// <summary>
/// Base of the scripts that have one live object in the loaded scenes. Instance answers that
/// object, found once and kept, or null where there is none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    public static T getInstance()
    {
        return Instance;
    }
}
