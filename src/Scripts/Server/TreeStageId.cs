/*
 * Enum of tree stages, declared with no members.
 */
namespace AlsaRa.Server
{
	public enum TreeStageId
	{
	}
}
