/// <summary>
/// Where an item currently is. Item.State holds exactly one of these.
/// </summary>
public enum ItemStateId
{
    World,
    Inventory,
    Equipped
}
