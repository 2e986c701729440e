using UnityEngine;

public class GeneralStoreBuilding : VillageBuilding
{
    private static GeneralStoreBuilding _instance;

    public static GeneralStoreBuilding Instance
    {
        get
        {
            return _instance;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        _instance = this;
    }

    protected virtual void OnDestroy()
    {
        _instance = null;
    }

    public override bool IsUnlocked()
    {
        return PlayerProfile.Instance.ActiveCampaign.IsGeneralStoreUnlocked();
    }
}
