using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    private static object _lock = new object();

    public static T instance
    {
        get { return Instance; }
    }
    public static T Instance
    {
        get
        {
            // Once the application quits, every Instance getter of that T returns null; the flag
            // is static per T.
            if (applicationIsQuitting)
            {
                return null;
            }

            lock (_lock)
            {
                if (_instance == null)
                {
                    // Finds a scene object before creating one, so one placed in the scene is
                    // used.
                    _instance = (T)FindObjectOfType(typeof(T));

                    // With more than one in the scene, an arbitrary one is returned and nothing is
                    // created.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        // Only a created singleton survives scene loads; one found in the scene
                        // does not get DontDestroyOnLoad.
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) " + typeof(T).ToString();

                        DontDestroyOnLoad(singleton);
                    }
                }

                return _instance;
            }
        }
    }

    // This is our safety in case we are using static references during OnDestroy. 
    // Do note that the iOS memory management system works differently than Mac/PC 
    // runtimes so this behaviour may differ from device and editor. 
    private static bool applicationIsQuitting = false;
    
    public void OnApplicationQuit () {
        applicationIsQuitting = true;
    }
}
