/// <summary>
/// Serializable integer range whose Min and Max are both marked as storage fields.
/// </summary>
[System.Serializable]
public class IntMinMaxVariable : IAbstractStorageDataClass
{
  [AbstractStorageField]
  public int Min;

  [AbstractStorageField]
  public int Max;
}
