/// <summary>
/// Presence states covering loading, the menu, the city and three arenas.
/// </summary>
public enum PresenceId
{
    Loading,
    Menu,
    CityOfRome,
    ArenaCapua,
    ArenaNeapolis,
    ArenaColloseum
}
