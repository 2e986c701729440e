/*
 * Declares an ability script that adds nothing to BaseScript.
 */
namespace AlsaRa.Server.Scripts
{
    public class TauntScript : BaseScript
    {

    }
}
