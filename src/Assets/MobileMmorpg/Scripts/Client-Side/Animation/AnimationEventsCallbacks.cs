using UnityEngine;

/// <summary>
/// Callbacks included in visual animations, for example the skill Vault play animation calls the client to a specific callback, 
/// so the player can come back to move again.
/// </summary>
public class AnimationEventsCallbacks : MonoBehaviour
{
    /// <summary>
    /// Resets Time.timeScale to 1 so gameplay resumes, then hides the tutorial's dimming and scroll
    /// objects.
    /// </summary>
    public void DisableFullTutorialScreenObjects()
    {
        Time.timeScale = 1.0f;

        SingletonMonoBehaviour<TutorialManager>.Instance.BlackTransparent.SetActive(false);
        SingletonMonoBehaviour<TutorialManager>.Instance.BigScrollRoot.SetActive(false);
    }
}
