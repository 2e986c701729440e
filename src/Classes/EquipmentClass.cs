/*
 * Equipment categories a creature carries and an ability may require.
 */
namespace AlsaRa.Server
{
    public enum EquipmentClass
    {
        None,
        Shield
    }
}
