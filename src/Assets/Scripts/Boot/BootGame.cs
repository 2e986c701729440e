/*
 * Starts the game from the boot scene. Awake hides the cursor and puts up full black through
 * UIBlackFade. It then loads the platform scene and the Menu scene additively, and a coroutine
 * lifts the black after eight frames. Start puts up full black again before the first frame.
 * LoadSwitch waits for GameSceneManager to report the menu loaded, destroys the BootSplash object
 * while the screen is black, then reveals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BootGame : MonoBehaviour
{
    private string PlatformScene
    {
        get
        {
            return "SteamPlatform";
        }
    }

    public GameObject SplashCanvas;

    void Awake()
    {
        Cursor.visible = false;
        SceneManager.LoadScene(PlatformScene, LoadSceneMode.Additive);
        SingletonMonoBehaviour<UIBlackFade>.Instance.StartFullBlack();
        SceneManager.LoadScene("Menu", LoadSceneMode.Additive);

        StartCoroutine(WaitFewFramesAndHideBlack());
    }

    void Start()
    {
        SingletonMonoBehaviour<UIBlackFade>.Instance.StartFullBlack();
    }

    void Update()
    {

    }

    private IEnumerator WaitFewFramesAndHideBlack()
    {
        // Eight yielded frames pass before the fade is lifted, so the two additive loads started
        // in Awake have had frames to come in.
        for (int i = 0; i < 8; i++)
        {
            yield return null;
        }
        SingletonMonoBehaviour<UIBlackFade>.Instance.Hide(null);
    }

    IEnumerator LoadSwitch()
    {
        yield return null;
        yield return null;
        yield return null;

        SceneManager.LoadScene("Menu", LoadSceneMode.Additive);
        yield return null;
        while (!SingletonMonoBehaviour<GameSceneManager>.Instance.IsMenuLoaded())
        {
            yield return null;
        }
        SingletonMonoBehaviour<UIBlackFade>.Instance.StartFullBlack();
        yield return null;
        Destroy(SingletonMonoBehaviour<BootSplash>.Instance.gameObject);
        yield return null;

        SingletonMonoBehaviour<UIBlackFade>.Instance.Hide(null);

        yield return new WaitForSeconds(0.1f);
    }
}
