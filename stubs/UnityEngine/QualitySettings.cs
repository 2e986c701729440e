// Stand-in for UnityEngine's QualitySettings: keeps the values the game sets.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
		public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
		public static int vSyncCount { get; set; } = 1;
		public static int masterTextureLimit { get; set; }

		internal static void Reset()
		{
			antiAliasing = 0;
			anisotropicFiltering = AnisotropicFiltering.Enable;
			vSyncCount = 1;
			masterTextureLimit = 0;
		}
	}

	public enum AnisotropicFiltering
	{
		Enable = 1
	}
}
