/*
 * Declares an ability script with no members of its own.
 */
namespace AlsaRa.Server.Scripts
{
    public class TemplateScript : BaseScript
    {
    }
}
