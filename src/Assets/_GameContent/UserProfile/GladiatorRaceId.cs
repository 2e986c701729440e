/// <summary>
/// Egyptian adds one skill point in CampaignData.GetTotalAmountOfSkillPoints.
/// </summary>
public enum GladiatorRaceId
{
	Greek,
	African,
	Egyptian,
	Roman,
	Gladiator
}
