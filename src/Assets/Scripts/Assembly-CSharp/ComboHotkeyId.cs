namespace AlsaRa.Server
{
	public enum ComboHotkeyId
	{
		/// <summary>
		/// None is the zero value, so an unset field reads as None.
		/// </summary>
		None,
		RunMustBeActive,
		BlockMustBeActive
	}
}
