/*
 * Plays one segment of a cutscene. Each scene object seeks the shared AudioSource on its
 * UIAnimatedOutro to PlayFrom and stops it once playback passes PlayEnd. It also steps its
 * dialogue lines through the outro's story text by elapsed time. Scenes are sibling objects under
 * one parent, and animation events either move on to the next sibling with ActivateNextScene or
 * end the cutscene with LoadOutroDelayExit.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class UIAnimationScene : MonoBehaviour
{
    public UIAnimatedOutro AnimatedOutroRef;
    public float PlayFrom;
    public float PlayEnd;
    public float PlayDifference;

    [TextArea(3, 10)]
    public string[] DialogueText;
    /// <summary>
    /// Seconds after this scene's Start at which each line gives way to the next; each value is
    /// measured from the start, not from the previous line.
    /// </summary>
    public float[] DialogueTextTimings;

    private int DialogueIndex;
    private float TimeStarted;

    public float DelayedSpeechStart;

    [ContextMenu("Play Difference")]
    public void CalculatePlayDifference()
    {
        PlayDifference = PlayEnd - PlayFrom;
    }

    //load into the "Intro" and start playing from PlayFrom
    private void Start()
    {
        // Setting PlayFrom equal to PlayEnd turns off audio handling for this scene, both here and
        // in Update.
        if (AnimatedOutroRef != null && PlayFrom != PlayEnd)
        {
            if (DelayedSpeechStart > 0f)
            {
                StartCoroutine(DelaySpeech(DelayedSpeechStart));
            }
            else
            {
                AnimatedOutroRef.GetComponent<AudioSource>().time = PlayFrom;
                AnimatedOutroRef.GetComponent<AudioSource>().Play();
            }
        }

        // The first line shows at once; with no lines the story text is hidden for this scene.
        if (DialogueText != null && DialogueText.Length > 0)
        {
            AnimatedOutroRef.StoryTextUI.gameObject.SetActive(true);
            AnimatedOutroRef.StoryTextUI.text = DialogueText[0];
        }
        else
        {
            AnimatedOutroRef.StoryTextUI.gameObject.SetActive(false);
        }

        TimeStarted = Time.time;
    }

    private IEnumerator DelaySpeech(float time)
    {
        yield return new WaitForSeconds(time);
        AnimatedOutroRef.GetComponent<AudioSource>().time = PlayFrom;
        AnimatedOutroRef.GetComponent<AudioSource>().Play();
    }

    public void FadeOutMusic()
    {
        // The fade runs as a coroutine of the parent outro, so it keeps going after this scene
        // object is deactivated.
        GetComponentInParent<UIAnimatedOutro>().StartCoroutine(GetComponentInParent<UIAnimatedOutro>().LowerVolume());
    }

    //stop when hitting the end timecode also
    private void Update()
    {
        if (AnimatedOutroRef != null && PlayFrom != PlayEnd)
        {
            if (AnimatedOutroRef.GetComponent<AudioSource>().time >= PlayEnd)
            {
                AnimatedOutroRef.GetComponent<AudioSource>().Stop();
            }
        }

        // Example: timings {3, 7} with lines {a, b, c} show a at the start, b from 3 s and c from
        // 7 s. Once the index passes the last timing the check stops and the last line stays on
        // screen.
        if (DialogueText != null && DialogueText.Length > 0 && DialogueIndex < DialogueTextTimings.Length)
        {
            AnimatedOutroRef.StoryTextUI.gameObject.SetActive(true);
            if (Time.time - TimeStarted >= DialogueTextTimings[DialogueIndex])
            {
                DialogueIndex++;
                if (DialogueIndex < DialogueText.Length)
                {
                    AnimatedOutroRef.StoryTextUI.text = DialogueText[DialogueIndex];
                }
            }
        }
    }

    //called from animation component flag, sloppy but it works
    public void ActivateNextScene()
    {
        bool ActivateNext = false;

        // Finds this object among its siblings, then looks at the one after it. A sibling with
        // UIAnimationScene replaces this one. Any other sibling ends the cutscene with only a log.
        // If this is the last child, nothing changes.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (ActivateNext)
            {
                //if this is not a scene, then this is the end
                if (transform.parent.GetChild(i).GetComponent<UIAnimationScene>() == null)
                {
                    Debug.Log("finished cutscene");
                    return;
                }
                else
                {
                    transform.parent.GetChild(i - 1).gameObject.SetActive(false);
                    transform.parent.GetChild(i).gameObject.SetActive(true);
                    return;
                }
            }

            if (transform.parent.GetChild(i).gameObject == gameObject)
            {
                ActivateNext = true;
            }
        }
    }

    //called from animation component flag, sloppy but it works
    public void LoadOutroDelayExit()
    {
        SingletonMonoBehaviour<UIAnimatedOutro>.Instance.OnAnimationCompleted();
    }
}
