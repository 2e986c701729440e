// Stand-in for Steamworks.NET's Steamworks.UserStatsReceived_t (callback: the user's stats arrived).
namespace Steamworks
{
    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }
}
