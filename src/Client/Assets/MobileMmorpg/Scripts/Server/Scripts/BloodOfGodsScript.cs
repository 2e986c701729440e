/*
 * Adds no members; every event goes through BaseScript's default handling.
 */
namespace AlsaRa.Server.Scripts
{
    public class BloodOfGodsScript : BaseScript
    {
    }
}
