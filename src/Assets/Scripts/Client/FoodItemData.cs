namespace AlsaRa.Server
{
    /// <summary>
    /// Adds no members of its own and keeps every field of ItemData.
    /// </summary>
    [System.Serializable]
    public class FoodItemData : ItemData
    {
    }
}
