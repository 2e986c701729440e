// Stand-in for Steamworks.NET's Steamworks.EResult (result codes).
namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultInvalidParam = 8
    }
}
