namespace AlsaRa.Server
{
  /// <summary>
  /// Declares no members, so any value of it comes from a cast.
  /// </summary>
  public enum ExitZoneToWhereId
  {
  }
}
