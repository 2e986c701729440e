/// <summary>
/// Values of this type are recorded in CampaignData.VisitedShops.
/// </summary>
public enum ShopId
{
	Arena,
	Amulets,
	Butcher,
	GeneralStore,
	Library,
	Petshop,
	Temple,
	Training,
	WeaponsArmor
}
