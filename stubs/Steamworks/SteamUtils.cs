// Stand-in for Steamworks.NET's Steamworks.SteamUtils: the app id comes from the SteamAppId environment setting (default 480).
using System;

namespace Steamworks
{
    public static class SteamUtils
    {
        public static AppId_t GetAppID()
        {
            uint id;
            if (!uint.TryParse(Environment.GetEnvironmentVariable("SteamAppId"), out id))
            {
                id = 480;
            }
            return new AppId_t(id);
        }
    }
}
