using UnityEngine;

/// <summary>
/// Base of the scene's one-of-a-kind managers. Instance() finds the live T in the scene and caches
/// it; a destroyed cache (as after a scene reload) counts as null, so the next call finds again.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<T>();
        }
        return instance;
    }
}
