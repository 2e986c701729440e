/*
 * Lists the formation shapes a battle group can take, plus None.
 */
namespace AlsaRa.Server
{
	public enum BattleFormationId
	{
		None,
		Box,
		Circle,
		Line
	}
}
