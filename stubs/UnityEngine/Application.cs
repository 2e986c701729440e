// Stand-in for UnityEngine's Application: paths under HOME, platform facts and Quit.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// Like Unity, the folder exists once asked for.
		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? Path.GetTempPath(), ".config", "unity3d", companyName, productName);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

		const string companyName = "DefaultCompany";
		const string productName = "StoryOfAGladiator";

		public static string version { get { return "1.0"; } }

		public static bool isEditor { get { return false; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void Quit()
		{
			Console.WriteLine("[Application] quit");
			EngineHost.QuitRequested = true;
		}
	}

	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		LinuxPlayer = 13
	}
}
