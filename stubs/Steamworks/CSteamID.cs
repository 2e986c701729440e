// Stand-in for Steamworks.NET's Steamworks.CSteamID (a Steam account id).
namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong ulSteamID)
        {
            m_SteamID = ulSteamID;
        }
    }
}
