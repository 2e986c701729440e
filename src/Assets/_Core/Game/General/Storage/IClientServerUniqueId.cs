/// <summary>
/// Contract for objects that expose a ClientServerUniqueId identifier.
/// </summary>
public interface IClientServerUniqueId
{
    ClientServerUniqueId Identifier { get; }
}
