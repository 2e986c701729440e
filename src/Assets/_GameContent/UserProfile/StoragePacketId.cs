/// <summary>
/// Only AllData exists; LoadForUser passes it for the whole profile file.
/// </summary>
public enum StoragePacketId
{
	AllData
}
