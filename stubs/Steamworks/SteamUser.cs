// Stand-in for Steamworks.NET's Steamworks.SteamUser: the local user's id comes from the STEAM_USER_ID environment setting.
using System;

namespace Steamworks
{
    public static class SteamUser
    {
        private const ulong DefaultSteamID = 76561197960265729;

        public static CSteamID GetSteamID()
        {
            ulong id;
            if (!ulong.TryParse(Environment.GetEnvironmentVariable("STEAM_USER_ID"), out id))
            {
                id = DefaultSteamID;
            }
            return new CSteamID(id);
        }
    }
}
