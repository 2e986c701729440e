/*
 * Shows or hides its object on Awake according to the active arena match: hidden with no match or
 * a match before AppearAlwaysInMatchAndAfter, compared by enum value.
 */
using UnityEngine;

public class VisibleInSpecificBattles : MonoBehaviour
{
    public PlayerProfile.MatchId[] AppearOnlyInMatches;
    public PlayerProfile.MatchId AppearAlwaysInMatchAndAfter;

    void Awake()
    {
        if (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch == null || (int)SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId < (int)AppearAlwaysInMatchAndAfter)
        {
            gameObject.SetActive(false);
        }

        // A non-empty AppearOnlyInMatches overrides that check: the object is shown only if the
        // current match is listed, even one before the threshold.
        if (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch != null && AppearOnlyInMatches.Length > 0)
        {
            gameObject.SetActive(false);
            for (int i = 0; i < AppearOnlyInMatches.Length; i++)
            {
                if (AppearOnlyInMatches[i] == SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId)
                {
                    gameObject.SetActive(true);
                    return;
                }
            }
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
