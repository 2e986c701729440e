/*
 * Weapon item whose data is viewed as weapon item data.
 */
namespace AlsaRa.Server
{
	[System.Serializable]
	public class WeaponItem : EquipableItem
	{
		/// <summary>
		/// The cast throws if the data is not a WeaponItemData.
		/// </summary>
		public WeaponItemData WeaponDataRef => (WeaponItemData)DataRef;
	}
}
