/*
 * On wake it activates every object in all four platform lists. An unassigned array element makes
 * SetActive throw and stops the activations that follow.
 */
using UnityEngine;

public class PlatformGameObjectsEnableDisable : MonoBehaviour {

    public GameObject[] AvailableOnlyForSwitch;
    public GameObject[] AvailableOnlyForXbox;
    public GameObject[] AvailableOnlyForPS4;
    public GameObject[] AvailableOnlyForSteam;

    private void Awake()
    {
        // An object activated here runs its own Awake and OnEnable during this loop if it was
        // inactive, before the later lists are processed.
        for (int i = 0; i < AvailableOnlyForSwitch.Length; i++)
        {
            AvailableOnlyForSwitch[i].SetActive(true);
        }

        for (int i = 0; i < AvailableOnlyForXbox.Length; i++)
        {
            AvailableOnlyForXbox[i].SetActive(true);
        }

        for (int i = 0; i < AvailableOnlyForPS4.Length; i++)
        {
            AvailableOnlyForPS4[i].SetActive(true);
        }

        for (int i = 0; i < AvailableOnlyForSteam.Length; i++)
        {
            AvailableOnlyForSteam[i].SetActive(true);
        }


        for (int i = 0; i < AvailableOnlyForSteam.Length; i++)
        {
            AvailableOnlyForSteam[i].SetActive(true);
        }
    }


}
