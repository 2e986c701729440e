using UnityEngine;

public class LibraryBuilding : VillageBuilding
{
    private static LibraryBuilding _instance;

    public static LibraryBuilding Instance
    {
        get
        {
            return _instance;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // The most recently awakened instance wins. Instance is null before Awake and after
        // OnDestroy.
        _instance = this;
    }

    protected virtual void OnDestroy()
    {
        _instance = null;
    }
}
