// What the story scenes hold: "introNew" and the outros ("Outro", "OutroDeath", "GreekOutro", "AfrikanOutro"). A UIAnimatedOutro plays its UIAnimationScene shots (children, shown one after another) over one narration track; ShotEvents calls the shots' animation events as their clips would. Missing art is blank placeholders.
using System;
using TMPro;
using UnityEngine;

public static class StoryScenes
{
	const float ShotLength = 6f;

	// The intro after a new campaign (or from the main menu): three shots, the last one fades the music and ends the intro.
	public static void BuildIntro()
	{
		UIAnimatedOutro intro = Story("IntroNarration", 3);
		intro.PlayFirstGame = true;
		UIAnimationScene first = Shot(intro, 0, new[] { "Intro, shot 1, line 1", "Intro, shot 1, line 2" }, new[] { 3f });
		UIAnimationScene second = Shot(intro, 1, new string[0], new float[0]);
		second.DelayedSpeechStart = 1f;
		UIAnimationScene last = Shot(intro, 2, new[] { "Intro, shot 3" }, new float[0]);
		Events(first, first.ActivateNextScene);
		Events(second, second.ActivateNextScene);
		ShotEvents events = last.gameObject.AddComponent<ShotEvents>();
		events.Times = new[] { ShotLength - 1f, ShotLength };
		events.Events = new Action[] { last.FadeOutMusic, last.LoadOutroDelayExit };
		StoryText(intro);
	}

	// An outro: a story shot, then the final score, held until the player presses the main action.
	public static void BuildOutro(bool loadVillage)
	{
		UIAnimatedOutro outro = Story("OutroNarration", 2);
		outro.LoadVillageOnEndOfOutro = loadVillage;
		outro.ManuallyEndThis = true;
		UIAnimationScene story = Shot(outro, 0, new[] { "Outro, line 1", "Outro, line 2" }, new[] { 3f });
		UIAnimationScene score = Shot(outro, 1, new string[0], new float[0]);
		Events(story, story.ActivateNextScene);
		outro.FinalScoreText = new GameObject("FinalScore");
		outro.FinalScoreText.transform.SetParent(score.transform, false);
		outro.FinalScoreText.AddComponent<TextMeshPro>();
		StoryText(outro);
	}

	static UIAnimatedOutro Story(string narration, int shots)
	{
		UIAnimatedOutro story = BootScenes.Make<UIAnimatedOutro>();
		story.MusicPlayer = story.gameObject.AddComponent<AudioSource>();
		story.MusicPlayer.clip = AudioClip.Create(narration, (int)(shots * ShotLength * 1000f), 1, 1000, false);
		story.Music = new AudioClip();
		story.PlayFirstSceneAfterSmallDelay = 0.5f;
		return story;
	}

	// Shot i plays its part of the narration track; the first one is shown by the manager after its small delay, the rest by ActivateNextScene.
	static UIAnimationScene Shot(UIAnimatedOutro story, int index, string[] texts, float[] timings)
	{
		UIAnimationScene shot = BootScenes.Ui("Shot" + (index + 1), story.gameObject, false).AddComponent<UIAnimationScene>();
		shot.AnimatedOutroRef = story;
		shot.PlayFrom = index * ShotLength;
		shot.PlayEnd = shot.PlayFrom + ShotLength;
		shot.PlayDifference = ShotLength;
		shot.DialogueText = texts;
		shot.DialogueTextTimings = timings;
		return shot;
	}

	static void Events(UIAnimationScene shot, Action atEnd)
	{
		ShotEvents events = shot.gameObject.AddComponent<ShotEvents>();
		events.Times = new[] { ShotLength };
		events.Events = new[] { atEnd };
	}

	// The story text comes after the shots: ActivateNextScene ends the cutscene when it reaches a child that is no shot.
	static void StoryText(UIAnimatedOutro story)
	{
		story.StoryTextUI = BootScenes.Ui("StoryText", story.gameObject, false).AddComponent<TextMeshProUGUI>();
	}
}
