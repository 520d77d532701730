using UnityEngine;

/// <summary>
/// Be aware this will not prevent a non singleton constructor
///   such as `T myT = new T();`
/// To prevent that, add `protected T () {}` to your singleton class.
/// 
/// As a note, this is made as MonoBehaviour because we need Coroutines.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
  private static T instance;

  private static bool applicationIsQuitting = false;

  private static object _lock = new object();

  /// <summary>
  /// Access singleton instance through this propriety.
  /// </summary>
  public static T Instance
  {
    get
    {
      // Once the application is quitting, Instance returns null from then on.
      if (applicationIsQuitting)
        return null;

      lock (_lock)
      {
        if (instance == null)
        {
          // The instance is looked up lazily in the scene. If none exists, one is created on a new
          // GameObject that survives scene loads.
          instance = (T)FindObjectOfType(typeof(T));

          if (FindObjectsOfType(typeof(T)).Length > 1)
          {
            return instance;
          }

          if (instance == null)
          {
            GameObject singleton = new GameObject();
            instance = singleton.AddComponent<T>();
            singleton.name = "(singleton) " + typeof(T).ToString();

            DontDestroyOnLoad(singleton);
          }
          else
          {
            Debug.Log("[Singleton] Using instance already created: " +
                     instance.gameObject.name);
          }

        }

        return instance;
      }
    }
  }

  public void OnApplicationQuit()
  {
    applicationIsQuitting = true;
  }
}
