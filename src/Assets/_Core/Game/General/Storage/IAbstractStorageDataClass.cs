/// <summary>
/// Empty interface that classes such as IntMinMaxVariable implement to mark themselves as storage
/// data classes.
/// </summary>
public interface IAbstractStorageDataClass
{
}
