// Stand-in for Steamworks.NET's Steamworks.CGameID (a game id made from an app id).
namespace Steamworks
{
    public struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t nAppID)
        {
            m_GameID = nAppID.m_AppId;
        }

        public static explicit operator ulong(CGameID that)
        {
            return that.m_GameID;
        }
    }
}
