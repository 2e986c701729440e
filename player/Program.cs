// The player: loads "Splash" and runs frames at a fixed step of game time. Each line of standard input names the keys pressed on the next frame (e.g. "Return", "DownArrow", "S J"), or "wait N" lets N seconds pass, or "point NAME" / "click NAME" moves the mouse onto the UI object of that name / clicks it; when input ends a few more seconds run. Application.Quit stops it at once.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	const float Step = 1f / 60f;
	const float SecondsAfterInput = 5f;

	public static void Main()
	{
		// A PC user profile has a Documents folder, where the game keeps its save.
		Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Documents"));
		BootScenes.Register();
		SceneManager.LoadScene("Splash");
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
			{
				Run(seconds);
				continue;
			}
			if (words.Length == 2 && (words[0] == "point" || words[0] == "click"))
			{
				Console.WriteLine("[Pointer] " + line.Trim());
				PointerEvents.Point(words[1], words[0] == "click");
				EngineHost.Frame(Step);
				continue;
			}
			foreach (string word in words)
			{
				if (Enum.TryParse(word, true, out KeyCode key) && Enum.IsDefined(typeof(KeyCode), key))
				{
					Console.WriteLine("[Input] " + key);
					EngineHost.PressKeys(key);
				}
				else
				{
					Console.Error.WriteLine("Unknown key: " + word);
				}
			}
			EngineHost.Frame(Step);
		}
		Run(SecondsAfterInput);
	}

	static void Run(float seconds)
	{
		for (int frames = (int)Math.Round(seconds / Step); frames > 0 && !EngineHost.QuitRequested; frames--)
		{
			EngineHost.Frame(Step);
		}
	}
}
