/*
 * Gives each subclass a static Instance that, while unset or destroyed, is found by searching the
 * scene for a T and then cached.
 */
using UnityEngine;

public class GenericSingleton<T> : MonoBehaviour where T : Component {

    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
            }
            return instance;
        }
    }
}
