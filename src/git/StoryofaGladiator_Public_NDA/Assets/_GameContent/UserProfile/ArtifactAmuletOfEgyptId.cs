public enum ArtifactAmuletOfEgyptId
{
	None,
	ExtraGoldAmulet,
	BonusStartingEnergy,
	BonusSkillPoint,
	ExtraTimeForGods,
	TheChosenOne,
	FoundryLeadEngravedAmulet
}
