/*
 * Common base type for all world-object triggers in the zone.
 */
namespace AlsaRa.Server.Triggers
{
	public abstract class BaseTrigger : WorldServerObject
	{
	}
}
