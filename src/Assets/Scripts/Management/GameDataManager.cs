/// <summary>
/// Singleton component through which other code reaches the prefab database.
/// </summary>
public class GameDataManager : SingletonMonoBehaviour<GameDataManager>
{
    public PrefabDatabase PrefabDatabaseRef;
}
