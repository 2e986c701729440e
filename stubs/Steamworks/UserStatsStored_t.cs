// Stand-in for Steamworks.NET's Steamworks.UserStatsStored_t (callback: the user's stats were stored).
namespace Steamworks
{
    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }
}
