/// <summary>
/// Declares no members; CampaignData.PetBonuses holds values of this type.
/// </summary>
public enum PetFoodBonusId
{
}
