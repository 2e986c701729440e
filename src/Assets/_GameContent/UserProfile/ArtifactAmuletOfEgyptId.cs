public enum ArtifactAmuletOfEgyptId
{
	/// <summary>
	/// None is 0, the default for an unset AmuletWearing.
	/// </summary>
	None,
	ExtraGoldAmulet,
	BonusStartingEnergy,
	BonusSkillPoint,
	ExtraTimeForGods,
	TheChosenOne,
	// The plain lead amulet a hero wears until he buys one (VillageActionsManager's mark): the same state as None.
	FoundryLeadEngravedAmulet = None
}
