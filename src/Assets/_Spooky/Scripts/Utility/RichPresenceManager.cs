/*
 * Maps a PresenceId to presence text in two formats: short lowercase tokens, and readable titles
 * with arena detail appended. SetPresence has an empty body, and nothing here calls either mapper.
 */
using Steamworks;
using UnityEngine;

public class RichPresenceManager : SingletonMonoBehaviour<RichPresenceManager>
{
    /// <summary>
    /// Calling this has no effect, and specificInfo is ignored.
    /// </summary>
    public void SetPresence(PresenceId id, string specificInfo = null)
    {
    }
    string GetXboxPresenceString(PresenceId id)
    {
        switch (id)
        {
            case PresenceId.ArenaCapua:
                return "greek";
            case PresenceId.ArenaNeapolis:
                return "afrika";
            case PresenceId.ArenaColloseum:
                return "colloseum";
            case PresenceId.CityOfRome:
                return "rome";
            case PresenceId.Loading:
                return "loading";
        }
        // Any id not listed above falls back to this token.
        return "menu";
    }

    string GetPS4PresenceString(PresenceId id, string specificInfo = null)
    {
        switch (id)
        {
            case PresenceId.ArenaCapua:
                // A null specificInfo concatenates as empty, leaving the text ending in the dash
                // and space.
                return "Greek Battle - " + specificInfo;
            case PresenceId.ArenaNeapolis:
                return "Afrikan Battle - " + specificInfo;
            case PresenceId.ArenaColloseum:
                return "Colloseum Battle - " + specificInfo;
            case PresenceId.CityOfRome:
                return "City of Rome";
            case PresenceId.Loading:
                return "Loading...";
        }
        return "Main Menu";
    }
}
