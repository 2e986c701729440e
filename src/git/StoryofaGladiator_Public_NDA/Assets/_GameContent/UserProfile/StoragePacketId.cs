public enum StoragePacketId
{
	AllData
}
