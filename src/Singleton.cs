/*
 * Gives a MonoBehaviour subclass a static Instance, found with FindObjectOfType on first use and
 * then cached; it is null when no such object is in the scene.
 */
using UnityEngine;

// Declared for the scripts that say "using Singleton;".
namespace Singleton { }

public class Singleton<T>: MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    public static T Instance
    {
        get {
            if(instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }

            return instance;
        }
    }

    void Start()
    {
    
    }
   
    void Update()
    {
        
    }
}
