/*
 * Shows the splash. Awake registers the singleton and hides the cursor. Start waits 0.7 seconds
 * plus two frames, activates the first child, then additively loads the Boot scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BootSplash : SingletonMonoBehaviour<BootSplash>
{
    protected override void Awake()
    {
        base.Awake();
        Cursor.visible = false;
    }

    void Start()
    {
        StartCoroutine(WaitAndLoad());
    }

    IEnumerator WaitAndLoad()
    {
        yield return new WaitForSeconds(0.7f);
        yield return null;
        yield return null;

        transform.GetChild(0).gameObject.SetActive(true);

        SceneManager.LoadScene("Boot", LoadSceneMode.Additive);
    }
}
