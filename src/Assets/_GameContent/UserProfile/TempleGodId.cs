/// <summary>
/// None is last, not zero, so a default TempleGodId is Jupiter; CampaignData sets None explicitly.
/// </summary>
public enum TempleGodId
{
	Jupiter,
	Mars,
	Juno,
	None
}
