using UnityEngine;

/// <summary>
/// One instance per type, made on first use on a new GameObject named after T. A destroyed
/// instance is made again on the next use.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
