// Stand-in for UnityEngine's Application: the persistent data path under HOME, and Quit.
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

		const string companyName = "DefaultCompany";
		const string productName = "StoryOfAGladiator";

		public static void Quit()
		{
			Console.WriteLine("[Application] quit");
			EngineHost.QuitRequested = true;
		}
	}
}
