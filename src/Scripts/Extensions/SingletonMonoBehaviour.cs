/*
 * Keeps a static reference to the most recently awoken or disabled instance of each subclass T,
 * cleared when any instance is destroyed; the cast requires each subclass to pass itself as T.
 */
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour
where T : SingletonMonoBehaviour<T>
{

    private static T _instance;

    public static T Instance
    {
        get
        {
            return _instance;
        }
    }

    protected virtual void OnDisable()
    {
        _instance = (T)this;
    }

    protected virtual void Awake()
    {
        _instance = (T)this;
    }

    protected virtual void OnDestroy()
    {
        _instance = null;
    }

    
}
