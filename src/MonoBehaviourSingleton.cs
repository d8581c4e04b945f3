/*
 * Serves as the base for scene singletons of type T. The first instance to run Awake becomes
 * Instance and runs InitializeSingleton, while a later duplicate logs an error and destroys its
 * own GameObject. When no instance is set, such as when Instance is read before any Awake, it
 * searches the scene. Subclasses that override Awake or OnDestroy must call the base method.
 */
using UnityEngine;

public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviourSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<T>();

            return instance;
        }
    }



    protected virtual void Awake()
    {
        instance = InstanceCheck(instance) as T;

        if (instance == this)
        {
            InitializeSingleton();
        }
    }

    private MonoBehaviourSingleton<T> InstanceCheck(MonoBehaviourSingleton<T> instanceCheck)
    {
        if (instanceCheck != null && instanceCheck != this)
        {
            Debug.LogErrorFormat(instanceCheck.gameObject, "SINGLETON: '{0}' have more than ONE instance on the scene! Object '{1}' was destroyed.", GetType().Name, gameObject.name);
            Destroy(gameObject);
            return instanceCheck;
        }
        return this;
    }

    /// <summary>
    /// Override to do your own initialization of your singleton
    /// </summary>
    protected virtual void InitializeSingleton() { }

    protected virtual void OnDestroy()
    {
        // Only the registered instance clears the reference, so destroying a duplicate leaves the
        // surviving instance in place.
        if (instance == this)
            instance = null;
    }
}
