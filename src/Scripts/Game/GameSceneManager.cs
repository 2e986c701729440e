/*
 * Moves the game between scenes by unloading one set of scenes and additively loading another
 * inside a single coroutine, LoadGameRoutine, which runs behind a black fade and can show a
 * loading screen. Each public entry point picks the scene names to unload and load plus two flags,
 * sometimes first setting static arrival or boot state on another manager. The arena map scene is
 * loaded next to the Game scene and its name is kept in a field. Later transitions out of the game
 * read that field so they can unload the map along with Game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameSceneManager : SingletonMonoBehaviour<GameSceneManager>
{
    public const string MenuSceneName = "Menu";
    public const string GameSceneName = "Game";
    public const string VillageSceneName = "Village";

    public const string StreetFightGameplayLevel = "StreetFight";

    public const string Splash = "Splash";
    public const string Outro = "Outro";
    public const string GreekOutro = "GreekOutro";
    public const string AfrikanOutro = "AfrikanOutro";
    public const string OutroDeath = "OutroDeath";
    public const string IntroScene = "introNew";


    /// <summary>
    /// Set by ReloadArena and the LoadGameFrom methods, and read by every transition that unloads
    /// the Game scene.
    /// </summary>
    private string ActiveArenaMapScene;

    protected override void Awake()
    {
        base.Awake();
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnloaded;
    }

    /// <summary>
    /// Compares by exact name against every scene the SceneManager reports, returning on the first
    /// match.
    /// </summary>
    public bool IsSceneLoaded(string sceneName)
    {
        var scenes = SceneManager.GetAllScenes();
        for (int i = 0; i < scenes.Length; i++)
        {
            if (scenes[i].name == sceneName) {
                return true;
            }
        }
        return false;
    }

    public bool IsMenuLoaded()
    {
        return HasActiveSceneWithName(MenuSceneName);
    }

    public bool IsGameLoaded()
    {
        var scenes = SceneManager.GetAllScenes();
        for (int i = 0; i < scenes.Length; i++)
        {
            if (scenes[i].name == GameSceneName)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsVillageLoaded()
    {
        var scenes = SceneManager.GetAllScenes();
        for (int i = 0; i < scenes.Length; i++)
        {
            if (scenes[i].name == VillageSceneName)
            {
                return true;
            }
        }
        return false;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {

    }
    void OnSceneUnloaded(Scene scene)
    {

    }

    public void LoadOutroAfterArena(string outroScene)
    {
        // useArenaLoading is true here but has no effect, because the gate animation only runs
        // when useLoadingScreen is also true.
        StartCoroutine(LoadGameRoutine(new string[2] { GameSceneName, ActiveArenaMapScene }, new string[1] { outroScene }, false, true));
    }
    public void LoadVillageFromOutro()
    {
        // Stored before the coroutine starts, so the value is already set when the Village scene
        // is loaded.
        VillageActionsManager.ArriveId = VillageActionsManager.ArriveAtCityFromWhereId.FromArena;
        StartCoroutine(LoadGameRoutine(new string[1] { Outro }, new string[1] { VillageSceneName }, false, true));
    }
    public void LoadMenuFromOutro()
    {
        StartCoroutine(LoadGameRoutine(new string[1] { Outro }, new string[1] { MenuSceneName }, false, true));
    }
    public void LoadVillageFromOutroScene(string outroScene)
    {
        // Shows the loading screen in its village variant (useLoadingScreen true, useArenaLoading
        // false).
        StartCoroutine(LoadGameRoutine(new string[1] { outroScene }, new string[1] { VillageSceneName }, true, false));
    }
    public void LoadMenuFromOutroDeath()
    {
        StartCoroutine(LoadGameRoutine(new string[1] { OutroDeath }, new string[1] { MenuSceneName }, false, true));
    }

    public void LoadVillageFromMenu()
    {
        StartCoroutine(LoadGameRoutine(new string[1] { MenuSceneName }, new string[1] { VillageSceneName }, true, false));
    }
    public void LoadVillageFromGame(VillageActionsManager.ArriveAtCityFromWhereId id)
    {
        VillageActionsManager.ArriveId = id;
        StartCoroutine(LoadGameRoutine(new string[2] { GameSceneName, ActiveArenaMapScene }, new string[1] { VillageSceneName }, true, false));
    }
    /// <summary>
    /// Walks every index from 0 to sceneCount - 1, not just the active scene, so any loaded scene
    /// with this name counts.
    /// </summary>
    private bool HasActiveSceneWithName(string sceneName)
    {
        int sceneCount = SceneManager.sceneCount;
        for (int i = 0; i < sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name == sceneName)
            {
                return true;
            }
        }
        return false;
    }
    // returns false when no scene is loaded to return from.
    public bool LoadMenuRebootMode()
    {
        // The flag is set before any check, so it stays set even when the method returns false.
        UIMainMenu.IsFirstTimeBoot = true;
        // Checked in the order Village, Game, Menu, and the first match wins. When only Menu is
        // loaded, it is unloaded and loaded again. No branch uses a loading screen.
        if (HasActiveSceneWithName(VillageSceneName))
        {
            //Do Large Load
            StartCoroutine(LoadGameRoutine(new string[1] { VillageSceneName }, new string[1] { MenuSceneName }, false, false));
            return true;
        }
        else if(HasActiveSceneWithName(GameSceneName))
        {
            //Do Large Load
            StartCoroutine(LoadGameRoutine(new string[2] { GameSceneName, ActiveArenaMapScene }, new string[1] { MenuSceneName }, false, false));
            return true;
        }
        else if (HasActiveSceneWithName(MenuSceneName))
        {
            //Do Large Load
            StartCoroutine(LoadGameRoutine(new string[1] { MenuSceneName }, new string[1] { MenuSceneName }, false, false));
            return true;
        }
        return false;
    }

    public void LoadMenuFromVillage()
    {
        StartCoroutine(LoadGameRoutine(new string[1] { VillageSceneName }, new string[1] { MenuSceneName }, false, true));
    }
    public void ReloadArena(string newArena)
    {
        // The old name is captured before the field is overwritten, so the previous map is
        // unloaded while the new one is loaded. The Game scene is unloaded and loaded again in the
        // same pass.
        string previousArena = ActiveArenaMapScene;
        ActiveArenaMapScene = newArena;
        StartCoroutine(LoadGameRoutine(new string[2] { GameSceneName, previousArena }, new string[2] { GameSceneName, newArena }, false, true));
    }
    public void LoadGameFromVillage(string arenaScene)
    {
        ActiveArenaMapScene = arenaScene;
        Debug.Log("LoadGameFromVillage");
        // Uses the full loading screen with the arena gate animation.
        StartCoroutine(LoadGameRoutine(new string[1] { VillageSceneName }, new string[2] { GameSceneName, arenaScene }, true, true));
    }
    public void LoadGameFromMenu(string arenaScene)
    {
        ActiveArenaMapScene = arenaScene;
        StartCoroutine(LoadGameRoutine(new string[1] { MenuSceneName }, new string[2] { GameSceneName, arenaScene }, true, true));
    }
    public void LoadGameFromIntro(string arenaScene)
    {
        ActiveArenaMapScene = arenaScene;
        StartCoroutine(LoadGameRoutine(new string[1] { IntroScene }, new string[2] { GameSceneName, arenaScene }, true, true));
    }
    public void LoadIntroFromMenu()
    {
        StartCoroutine(LoadGameRoutine(new string[1] { MenuSceneName }, new string[1] { IntroScene }, false, false));
    }
    public void LoadMenuFromIntro()
    {
        StartCoroutine(LoadGameRoutine(new string[1] { IntroScene }, new string[1] { MenuSceneName }, false, false));
    }

    /// <summary>
    /// Steps in order: fade to black, reset camera effects, optionally show the loading screen and
    /// lift the fade, unload, load with activation held, activate, release unused assets, then
    /// either play the gate transition or just lift the fade.
    /// </summary>
    private IEnumerator LoadGameRoutine(string[] sceneToUnload, string[] sceneToLoad, bool useLoadingScreen = false, bool useArenaLoading = true)
    {
        SingletonMonoBehaviour<UIBlackFade>.Instance.Show();
        // Nothing changes until the screen is fully black, so the swap is never visible.
        while (SingletonMonoBehaviour<UIBlackFade>.Instance.IsFadingIn)
        {
            yield return null;
        }
        //Reset Camera Effects
        SingletonMonoBehaviour<WorldCameraManager>.Instance.DisableBlur(WorldCameraManager.BlurLayer.WorldBlur);
        SingletonMonoBehaviour<WorldCameraZoomEffect>.Instance.State = WorldCameraZoomEffect.StateId.ZoomedOut;

        yield return null;
        if (useLoadingScreen)
        {
            if (useArenaLoading)
            {
                SingletonMonoBehaviour<UILoading>.Instance.ShowLoading();
            } else
            {
                SingletonMonoBehaviour<UILoading>.Instance.ShowVillageLoading();
            }
            // Two frames pass before the fade is hidden, so the loading UI gets those frames
            // before it is revealed.
            yield return null;
            yield return null;
            SingletonMonoBehaviour<UIBlackFade>.Instance.Hide();
            while (SingletonMonoBehaviour<UIBlackFade>.Instance.IsFadingOut)
            {
                yield return null;
            }
        }
        // Closes any timed tutorial before its scene can be unloaded.
        SingletonMonoBehaviour<TutorialManager>.Instance.CloseTimedTutorial();
        //Unload existing lvl
        for (int i = 0; i < sceneToUnload.Length; i++)
        {
            // The unload operations are started but never awaited. Only one frame passes before
            // loading begins.
            SceneManager.UnloadSceneAsync(sceneToUnload[i]);
        }

        yield return null;

        List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        for (int i=0; i < sceneToLoad.Length; i++)
        {
            // Scenes load one at a time, in array order. Each must reach progress 0.9 before the
            // next one starts.
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneToLoad[i], LoadSceneMode.Additive);
            asyncLoads.Add(asyncLoad);
            asyncLoad.allowSceneActivation = false;

            // While allowSceneActivation is false, Unity holds progress at 0.9, so this loop ends
            // once the data is loaded but the scene is not yet active.
            while (asyncLoad.progress < 0.9f) //when loaded, it will stop at 0.9
            {
                yield return null;
            }
        }
        // Without a loading screen, scenes are activated at once, in list order, each one waited
        // on until isDone.
        if (!useLoadingScreen)
        {
            for(int i=0;i < asyncLoads.Count; i++)
            {
                asyncLoads[i].allowSceneActivation = true;
                while (!asyncLoads[i].isDone )
                {
                    yield return null;
                }
            }
        }

        yield return null;
        yield return null;

        // The returned operation is not awaited. Only the two frames that follow pass before
        // continuing.
        Resources.UnloadUnusedAssets();

        yield return null;
        yield return null;

        if (useLoadingScreen)
        {
            // In this branch the loaded scenes are still held inactive. They are activated only
            // after the gate animation below.
            yield return new WaitForSeconds(0.2f);
            yield return null;

            //FADE IN WHITE IMAGE
            SingletonMonoBehaviour<UIBlackFade>.Instance.ManualWhiteImage.SetActive(true);
            SingletonMonoBehaviour<UIBlackFade>.Instance.ManualWhiteImage.GetComponent<UnityEngine.UI.Image>().color = Color.black;
            SingletonMonoBehaviour<UIBlackFade>.Instance.SetAlphaOfWhiteImage(0);
            // Unscaled time keeps the animation independent of Time.timeScale.
            float timeStart = Time.unscaledTime;
            if (useArenaLoading)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SingletonMonoBehaviour<UILoading>.Instance.GateSfx);
                while (Time.unscaledTime - timeStart <= SingletonMonoBehaviour<UILoading>.Instance.AnimateVLength)
                {

                    // Progress is the elapsed share of AnimateVLength. With a length of 2 seconds,
                    // 1 second elapsed gives 0.5, and the gate's UV y offset is lerped between
                    // AnimateVFrom and AnimateVTo by that share.
                    float progress = (Time.unscaledTime - timeStart) / SingletonMonoBehaviour<UILoading>.Instance.AnimateVLength;
                    progress = Mathf.Clamp(progress, 0f, 1f);

                    var offset = SingletonMonoBehaviour<UILoading>.Instance.Gate.GetComponent<DefaultMeshRenderer>().UVOffset;
                    offset.y = Mathf.Lerp(SingletonMonoBehaviour<UILoading>.Instance.AnimateVFrom, SingletonMonoBehaviour<UILoading>.Instance.AnimateVTo, progress);
                    SingletonMonoBehaviour<UILoading>.Instance.Gate.GetComponent<DefaultMeshRenderer>().UVOffset = offset;

                    float intensificationTimeRatio = 0.65f;
                    float fadeOutRatio = 1f - intensificationTimeRatio;
                    // Once 65% of the duration has passed, the overlay alpha eases from 0 to 1. It
                    // is given a start time at the 65% mark and a duration of the remaining 35%.
                    // For a length of 2 seconds, that starts at 1.3 seconds and runs for 0.7
                    // seconds.
                    if (progress >= intensificationTimeRatio)
                    {
                        float alpha = Interpolations.GetValue(0, 1, InterpolationTypeId.ExpotentialEaseOut, timeStart + SingletonMonoBehaviour<UILoading>.Instance.AnimateVLength * intensificationTimeRatio, SingletonMonoBehaviour<UILoading>.Instance.AnimateVLength * fadeOutRatio);
                        SingletonMonoBehaviour<UIBlackFade>.Instance.SetAlphaOfWhiteImage(alpha);
                    }
                    yield return null;
                }
            }
            // Activation happens behind the overlay, so the new scenes appear while the screen is
            // covered.
            for (int i = 0; i < asyncLoads.Count; i++)
            {
                asyncLoads[i].allowSceneActivation = true;
                while (!asyncLoads[i].isDone)
                {
                    yield return null;
                }
            }
            // Forces full cover, because the village variant skips the gate loop and never raises
            // the alpha.
            SingletonMonoBehaviour<UIBlackFade>.Instance.SetAlphaOfWhiteImage(1f);
            SingletonMonoBehaviour<UILoading>.Instance.HideLoading();
            yield return new WaitForSeconds(0.2f);
            timeStart = Time.unscaledTime;
            // The loop lasts the full AnimateVLength, but the easing is given half that as its
            // duration. For a length of 2 seconds, that is 1 second.
            while (Time.unscaledTime - timeStart <= SingletonMonoBehaviour<UILoading>.Instance.AnimateVLength)
            {
                float alpha = Interpolations.GetValue(0, 1, InterpolationTypeId.ExpotentialEaseIn, timeStart, SingletonMonoBehaviour<UILoading>.Instance.AnimateVLength / 2);
                SingletonMonoBehaviour<UIBlackFade>.Instance.SetAlphaOfWhiteImage(1f - alpha);
                yield return null;
            }
            SingletonMonoBehaviour<UIBlackFade>.Instance.ManualWhiteImage.SetActive(false);
        }
        else
        {
            yield return null;
            yield return null;
            yield return null;
            // The path without a loading screen waits three more frames, then starts lifting the
            // fade without waiting for it to finish.
            SingletonMonoBehaviour<UIBlackFade>.Instance.Hide();
        }
    }
}
