using UnityEngine;

/// <summary>
/// Data-only component; its Start and Update are empty.
/// </summary>
public class WorldObjectEditorCreationParamsScript : MonoBehaviour
{
    public float GridX;
    public float GridY;
    public bool IsAvailableInTileWindow = true;
    public bool IsAvailableToBuild;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
