/*
 * Animates one storyboard page. While the component is enabled, each scale entry grows or shrinks
 * its image from StartScale to EndScale over Time seconds, and the animation restarts whenever the
 * page is enabled again. Sub-events are sets of text and objects: applying one writes its text
 * into the shared label, then hides one list of objects and shows the other.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// UI for Campaign LVL00 (OUTRO) intro text etc
/// </summary>
public class UIStoryboardAnimation : MonoBehaviour
{

    public GameObject SharedIntroTextUI;

    [System.Serializable]
    public class StoryboardScaleData
    {
        public float StartScale;
        public float EndScale;
        public float Time;

        public GameObject ImageRef;//to grow
        [System.NonSerialized]
        public float LerpTimer;
    }
    public StoryboardScaleData[] StoryScaleAnimations;



    [System.Serializable]
    public class StoryboardSubEventData
    {
        public string TextToShow;
        public GameObject[] ThingsToHide;
        public GameObject[] ThingsToShow;

        /// <summary>
        /// Deactivates both lists, including ThingsToShow, so that no sub-event's objects stay
        /// visible after a reset.
        /// </summary>
        public void HideAll()
        {
            for (int i = 0; i < ThingsToHide.Length; i++)
            {
                ThingsToHide[i].SetActive(false);
            }
            for (int i = 0; i < ThingsToShow.Length; i++)
            {
                ThingsToShow[i].SetActive(false);
            }
        }

        public void Apply(UIStoryboardAnimation storyBoard)
        {
            storyBoard.SharedIntroTextUI.GetComponent<TextMeshProUGUI>().text = TextToShow;
            for (int i = 0; i < ThingsToHide.Length; i++)
            {
                ThingsToHide[i].SetActive(false);
            }
            for (int i = 0; i < ThingsToShow.Length; i++)
            {
                ThingsToShow[i].SetActive(true);
            }
        }
    }
    public StoryboardSubEventData[] SubEvents;
    [System.NonSerialized]
    public int ActiveSubEventIndex;

    public void ResetSubevents()
    {
        for (int i = 0; i < SubEvents.Length; i++)
        {
            SubEvents[i].HideAll();
        }
        // Only resets the index; nothing in this component advances it.
        ActiveSubEventIndex = 0;
    }

    void OnEnable()
    {
        for (int i = 0; i < StoryScaleAnimations.Length; i++)
        {
            // Resetting the timer and scale on enable makes the animation replay each time the
            // page is switched back on.
            StoryScaleAnimations[i].LerpTimer = 0;
            StoryScaleAnimations[i].ImageRef.transform.localScale = new Vector3(
                 StoryScaleAnimations[i].StartScale, StoryScaleAnimations[i].StartScale, StoryScaleAnimations[i].StartScale);
        }
    }

    void Update()
    {
        for (int i = 0; i < StoryScaleAnimations.Length; i++)
        {
            StoryScaleAnimations[i].LerpTimer += Time.deltaTime / StoryScaleAnimations[i].Time;
            // Mathf.Lerp clamps its factor, so the scale holds at EndScale once the timer passes
            // 1. For example, with Start 1, End 1.5 and Time 2, after one second the timer is 0.5
            // and the scale is 1.25.
            float scale = Mathf.Lerp(StoryScaleAnimations[i].StartScale, StoryScaleAnimations[i].EndScale, StoryScaleAnimations[i].LerpTimer);
            StoryScaleAnimations[i].ImageRef.transform.localScale = new Vector3(
                scale, scale, scale);
        }
    }


}
