using UnityEngine;

public class AssignMeshToSpineCollider : MonoBehaviour {
    
	// Use this for initialization
	void Start () {

        var skinnedMesh = GetComponent<MeshFilter>();
        var mesh = GetComponent<MeshCollider>();

        // Copied once at Start; later changes to the filter's mesh are not carried over.
        if (mesh != null && skinnedMesh != null)
            mesh.sharedMesh = skinnedMesh.sharedMesh;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
