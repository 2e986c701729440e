using UnityEngine;

// The loading screens shown while a scene loads behind the black: the arena gate, or the village one.
public class UILoading : SingletonMonoBehaviour<UILoading>
{
    public GameObject ArenaLoadingRoot;
    public GameObject VillageLoadingRoot;

    public GameObject Gate;
    public AudioClip GateSfx;
    public float AnimateVFrom;
    public float AnimateVTo;
    public float AnimateVLength;

    public void ShowLoading()
    {
        VillageLoadingRoot.SetActive(false);
        ArenaLoadingRoot.SetActive(true);

        Vector2 offset = Gate.GetComponent<DefaultMeshRenderer>().UVOffset;
        offset.y = AnimateVFrom;
        Gate.GetComponent<DefaultMeshRenderer>().UVOffset = offset;
    }

    public void ShowVillageLoading()
    {
        ArenaLoadingRoot.SetActive(false);
        VillageLoadingRoot.SetActive(true);
    }

    public void HideLoading()
    {
        ArenaLoadingRoot.SetActive(false);
        VillageLoadingRoot.SetActive(false);
    }
}
