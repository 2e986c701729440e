/*
 * Enum of player states, declared with no members.
 */
namespace AlsaRa.Server
{
	public enum PlayerStateId
	{
	}
}
