/*
 * Trigger with no behaviour of its own, used only as a location marker.
 */
namespace AlsaRa.Server.Triggers
{
    public class DummyLocationTrigger : BaseTrigger
    {
    }    
}
