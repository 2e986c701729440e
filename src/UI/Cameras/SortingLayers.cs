/*
 * Ranks colliders for picking by where their MeshRenderer sorting layers sit in LayerIds, later
 * entries counting as in front, with z position as the tie-break.
 */
using UnityEngine; 

public class SortingLayers : MonoBehaviour {

    public enum LayerTestResultId
    {
        Greater,
        Equal,
        Lesser
    };

    public string[] LayerNames;
    public int[] LayerIds;
     
    /// <summary>
    /// Left wins when its layer sits later in LayerIds, or, on the same layer, when its z is less
    /// than or equal to right's. Both colliders need a MeshRenderer.
    /// </summary>
    public bool IsLeftColliderInFrontOfRightCollider(Collider left, Collider right)
    {
        MeshRenderer leftRend = left.GetComponent<MeshRenderer>();
        MeshRenderer rightRend = right.GetComponent<MeshRenderer>();

        var result = TestLayers(leftRend.sortingLayerID, rightRend.sortingLayerID);

        if (result == LayerTestResultId.Greater)
            return true;

        if (result == LayerTestResultId.Equal && left.transform.position.z <= right.transform.position.z)
            return true;

        return false;
    }
    /// <summary>
    /// Compares positions in LayerIds, not raw IDs. An ID that isn't found keeps index -1, so it
    /// ranks below every listed layer, and two unlisted IDs compare Equal. With duplicate IDs the
    /// last match counts.
    /// </summary>
    public LayerTestResultId TestLayers(int layerId, int testLayerId)
    {
        int layerIndex = -1;
        int testLayerIndex = -1;
        for (int i = 0; i < (LayerIds.Length); i++)
        {
            if (LayerIds[i] == layerId)
            {
                layerIndex = i;
            }
            if (LayerIds[i] == testLayerId)
            {
                testLayerIndex = i;
            }
        }
        if (layerIndex == -1)
        {
            Debug.Log("failed to find layer positon for test");
        }

        if (testLayerIndex == -1)
        {
            Debug.Log("failed to find layer positon for test");
        }

        if (layerIndex > testLayerIndex)
        {
            return LayerTestResultId.Greater;
        }
        else if (layerIndex == testLayerIndex)
        {
            return LayerTestResultId.Equal;
        }

        return LayerTestResultId.Lesser; 
    }
}
