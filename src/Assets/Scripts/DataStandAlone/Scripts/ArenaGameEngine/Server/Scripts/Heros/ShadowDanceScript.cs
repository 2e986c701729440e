/*
 * Declares an ability script with no members beyond BaseScript.
 */
namespace AlsaRa.Server.Scripts
{
    public class ShadowDanceScript : BaseScript
    {
    }
}
