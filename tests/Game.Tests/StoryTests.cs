/*
 * Tests the story scenes: the new-campaign intro, the intro replayed from the main menu, the
 * chapter and Lion-mode outros, and the timing of a shot's story lines. Scene changes are awaited
 * with RunUntil, which steps frames at 60 per second up to a limit and then asserts its condition.
 * PlayOutro sets up a campaign inside the last arena of the first chapter before asking for an
 * outro scene.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StoryTests : TestWorld
    {
        /// <summary>
        /// Unlike in the options tests, each key here gets a full second of frames before the next
        /// one.
        /// </summary>
        static void Press(params KeyCode[] keys)
        {
            foreach (var key in keys)
            {
                EngineHost.PressKeys(key);
                RunSeconds(1f);
            }
        }

        static bool Loaded(string scene) => SingletonMonoBehaviour<GameSceneManager>.Instance.IsSceneLoaded(scene);

        /// <summary>
        /// Checks the condition before every frame and stops after maxSeconds, which is about 1800
        /// frames at the default of 30 s. It then asserts the condition one more time, so a timeout
        /// fails the test.
        /// </summary>
        static void RunUntil(Func<bool> done, float maxSeconds = 30f)
        {
            for (float t = 0f; t < maxSeconds && !done(); t += 1f / 60f)
            {
                EngineHost.Frame(1f / 60f);
            }
            Assert.True(done());
        }

        // The end of a chapter's last arena: the game and arena scenes give way to the outro.
        static PlayerProfile.CampaignData PlayOutro(string scene, ProfileDifficultyId difficulty, int lionLives)
        {
            BootToMenu();
            var profile = SingletonMonoBehaviour<PlayerProfile>.Instance;
            profile.CreateNewCampaign(0, difficulty, GladiatorRaceId.Greek);
            profile.PlayCampaign(0);
            // The lives set here decide whether the Lion test's outro deletes the campaign.
            profile.ActiveCampaign.LionModeLives = lionLives;
            // Best scores of 1200 and 800 add up to the 2000 that the chapter outro test expects
            // as its final score.
            profile.ActiveCampaign.AttemptedMatches.Add(new PlayerProfile.CompletedMatchData { Id = PlayerProfile.MatchId.GreekMatch1, BestScoreSoFar = 1200 });
            profile.ActiveCampaign.AttemptedMatches.Add(new PlayerProfile.CompletedMatchData { Id = PlayerProfile.MatchId.GreekMatch12, BestScoreSoFar = 800 });
            var arena = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance;
            // Matches[11] is the twelfth match of the first chapter, matching the GreekMatch12
            // record above.
            arena.ActiveMatch = arena.Chapters[0].Matches[11];
            var scenes = SingletonMonoBehaviour<GameSceneManager>.Instance;
            scenes.LoadGameFromMenu(arena.ActiveMatch.ArenaScene);
            // Game and the arena scene must both be loaded before the outro is requested, and the
            // outro must then replace both of them.
            RunUntil(() => Loaded("Game") && Loaded(arena.ActiveMatch.ArenaScene));
            scenes.LoadOutroAfterArena(scene);
            RunUntil(() => Loaded(scene) && !Loaded("Game") && !Loaded(arena.ActiveMatch.ArenaScene));
            return profile.ActiveCampaign;
        }

        [Fact]
        public void NewCampaignPlaysTheIntroShotByShotThenLoadsTheFirstArena()
        {
            BootToMenu();
            // The menu keys that start a new campaign; the intro scene is expected to replace the
            // menu.
            Press(KeyCode.Return, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);
            RunUntil(() => Loaded("introNew"));
            Assert.False(Loaded("Menu"));
            var intro = SingletonMonoBehaviour<UIAnimatedOutro>.Instance;
            // Passing true also finds inactive shots, which the intro activates one after another.
            var shots = intro.GetComponentsInChildren<UIAnimationScene>(true);

            RunUntil(() => shots[0].gameObject.activeSelf);
            Assert.Equal("Intro, shot 1, line 1", intro.StoryTextUI.text);
            Assert.True(intro.MusicPlayer.isPlaying);
            RunSeconds(3.1f);
            Assert.Equal("Intro, shot 1, line 2", intro.StoryTextUI.text);
            RunUntil(() => shots[1].gameObject.activeSelf);
            Assert.False(shots[0].gameObject.activeSelf);
            // The second shot is expected to hide the story text.
            Assert.False(intro.StoryTextUI.gameObject.activeSelf);
            RunUntil(() => shots[2].gameObject.activeSelf);
            Assert.Equal("Intro, shot 3", intro.StoryTextUI.text);
            RunSeconds(5.5f);
            // Five and a half seconds into the third shot, the music is expected to be fading
            // below a volume of 0.9.
            Assert.InRange(intro.MusicPlayer.volume, 0f, 0.9f);

            // When the intro ends, the first Greek arena is expected to load and the campaign to
            // record its first match.
            RunUntil(() => Loaded("Game") && Loaded("Arena1_Greeks") && !Loaded("introNew"));
            Assert.True(SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.PlayedFirstMatch);
        }

        [Fact]
        public void IntroChosenFromTheMainMenuReturnsToTheMenu()
        {
            BootToMenu();
            // Down and Return pick the intro from the main menu. When it ends, the menu returns,
            // the flag is cleared and the profile records the intro as seen.
            Press(KeyCode.DownArrow, KeyCode.Return);
            RunUntil(() => Loaded("introNew"));
            RunUntil(() => Loaded("Menu") && !Loaded("introNew"));
            Assert.False(UIMainMenu.IsPlayingIntroFromMainMenu);
            Assert.True(SingletonMonoBehaviour<PlayerProfile>.Instance.Data.HasViewedIntroduction);
        }

        [Fact]
        public void ChapterOutroShowsTheCampaignScoreAndTheKeyReturnsToTheVillage()
        {
            PlayOutro("GreekOutro", ProfileDifficultyId.Normal, 1);
            var score = SingletonMonoBehaviour<UIAnimatedOutro>.Instance.FinalScoreText;
            RunUntil(() => score.activeInHierarchy);
            // 1200 + 800 from the two attempted matches set up in PlayOutro.
            Assert.Equal("Final Score: 2000", score.GetComponent<TextMeshPro>().text);

            EngineHost.PressKeys(KeyCode.Return);
            RunUntil(() => Loaded("Village") && !Loaded("GreekOutro"));
            Assert.Equal(VillageActionsManager.ArriveAtCityFromWhereId.FromGreekOrAfrikanOutro, VillageActionsManager.ArriveId);
        }

        // Lion mode: the death outro deletes the campaign; both it and the last chapter's outro go back to the menu, each unloading its own scene.
        [Theory]
        [InlineData("OutroDeath", 0)]
        [InlineData("Outro", 1)]
        public void LionOutrosReturnToTheMenu(string scene, int lionLives)
        {
            PlayOutro(scene, ProfileDifficultyId.Lion, lionLives);
            RunSeconds(1f);
            // With 0 lives the death outro is expected to delete the campaign in slot 0; with 1
            // life the campaign stays.
            Assert.Equal(lionLives <= 0, SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[0] == null);

            EngineHost.PressKeys(KeyCode.Return);
            RunUntil(() => Loaded("Menu") && !Loaded(scene));
        }

        // Each timing moves the shot's story text to the next line, up to its last line, whatever the two arrays' lengths.
        [Theory]
        [InlineData(3, 2)]
        [InlineData(2, 3)]
        public void ShotTextFollowsItsTimingsToTheLastLine(int lines, int timings)
        {
            var story = new GameObject("Story").AddComponent<UIAnimatedOutro>();
            story.StoryTextUI = new GameObject("StoryText").AddComponent<TextMeshProUGUI>();
            var shot = new GameObject("Shot").AddComponent<UIAnimationScene>();
            shot.AnimatedOutroRef = story;
            shot.DialogueText = Enumerable.Range(1, lines).Select(i => "line " + i).ToArray();
            shot.DialogueTextTimings = Enumerable.Range(1, timings).Select(i => (float)i).ToArray();

            // One frame lets the shot start and show its first line.
            RunFrames(1);
            Assert.Equal("line 1", story.StoryTextUI.text);
            RunSeconds(timings + 0.5f);
            Assert.Equal("line " + lines, story.StoryTextUI.text);
        }
    }
}
