/*
 * Shows or hides its GameObject once at Awake, depending on whether the campaign reports
 * VisibleAfterMatch as available.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class VillageAvailableObject : MonoBehaviour {
    public PlayerProfile.MatchId VisibleAfterMatch;

    void Awake() {
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.IsMatchAvailable(VisibleAfterMatch)) {
            gameObject.SetActive(true);
        } else {
            gameObject.SetActive(false);
        }
    }
}
