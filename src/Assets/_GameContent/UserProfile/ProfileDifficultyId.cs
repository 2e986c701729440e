/// <summary>
/// Set per campaign slot by CreateNewCampaign and stored in CampaignData.
/// </summary>
public enum ProfileDifficultyId
{
	Easy,
	Normal,
	Lion
}
