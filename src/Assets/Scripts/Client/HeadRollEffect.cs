/*
 * Effect that flings textured quad pieces off a Spine body. Awake builds a quad for each mesh
 * region from its UV rectangle. HandleSpineMesh hides slots on the source body and gives the quads
 * its clothing atlas. Play starts the timer, blocks collisions with other DecapitateHeadRoll
 * instances and spawns blood, and ManualAfterPlay launches the first child's Rigidbody with a
 * randomized force. Update keeps the blood on Roothead for AnimationLength, re-hides the slots
 * each frame and freezes the physics after six seconds.
 */
using UnityEngine;

public class HeadRollEffect : IVisualEffect
{
    [System.Serializable]
    public class MeshRegionData
    {
        public MeshFilter MeshFilterMesh;
        public MeshFilter ExtraMeshFilterMesh;
        public string Name;
        public Vector2 QuadUVStart;
        public Vector2 QuadUVEnd;
    }
    public CreatureForwardDirectionId ForwardDirection = CreatureForwardDirectionId.Right;

    public MeshRegionData[] MeshRegions;

    public GameObject Roothead;
    public float AnimationLength;
    bool IsPlaying;
    float TimeStarted;

    public GameObject SpineMesh;
    public string[] SlotsToHide;
    public Vector3 Force;
    public GameObject FloorCollider;
    public float DefaultAngular;

    /// <summary>
    /// Seconds after Play when Update makes the Rigidbody kinematic, turns off its collisions and
    /// the floor collider, and stops the effect.
    /// </summary>
    public const float DisablePhysicsAfterTime = 6f;

    GameObject bloodSpawn;

    [ContextMenu("Make Mesh")]
    public void BuildQuad()
    {
        for (int i = 0; i < MeshRegions.Length; i++)
        {
            MeshRegions[i].MeshFilterMesh.sharedMesh = BuildQuad(1, 1, MeshRegions[i].QuadUVStart, MeshRegions[i].QuadUVEnd);
        }
    }

    private void Awake()
    {
        BuildQuad();
    }

    [ContextMenu("Play")]
    public override void Play()
    {
        IsPlaying = true;
        TimeStarted = Time.time;
        // Runs when the effect starts, before ManualAfterPlay applies the force.
        IgnoreCollisionsWithAllOtherDecapitationColliders();

        if (VisualEffectsManagement.Instance != null)
        {
            bloodSpawn = VisualEffectsManagement.Instance.PlayEffect(
                "Assets/MobileMmorpg/Resources/Prefabs/Effects/BloodHit.prefab",
                (Vector2)transform.GetChild(0).position);
        }
    }

    public override void ManualAfterPlay()
    {
        base.ManualAfterPlay();
        // Example: Force (100, 200, 0) facing Left becomes x -100, then a random factor such as
        // 1.5 gives -150, while y is scaled to between 200 and 280.
        Vector3 modifiedForce = Force;
        if (ForwardDirection == CreatureForwardDirectionId.Left)
        {
            modifiedForce.x *= -1;
        }
        modifiedForce.x *= UnityEngine.Random.Range(0.8f, 1.8f);
        modifiedForce.y *= UnityEngine.Random.Range(1f, 1.4f);
        transform.GetChild(0).GetComponent<Rigidbody>().angularDrag = DefaultAngular * UnityEngine.Random.Range(0.7f, 1.2f);
        transform.GetChild(0).GetComponent<Rigidbody>().AddForce(modifiedForce);
    }

    void IgnoreCollisionsWithAllOtherDecapitationColliders()
    {
        if (VisualEffectsManagement.Instance != null)
        {
            var allOtherHeadRolls = VisualEffectsManagement.Instance.GetAllInstancesOf("DecapitateHeadRoll");
            for (int i = 0; i < allOtherHeadRolls.Count; i++)
            {
                var headRoll = allOtherHeadRolls[i];
                if (headRoll == gameObject)
                {
                    continue;
                }

                // Ignores both the other instance's floor collider and its flying piece, so pieces
                // never rest on another instance's floor or strike each other.
                Physics.IgnoreCollision(transform.GetChild(0).GetComponent<Collider>(), headRoll.GetComponent<HeadRollEffect>().FloorCollider.GetComponent<Collider>());
                Physics.IgnoreCollision(transform.GetChild(0).GetComponent<Collider>(), headRoll.transform.GetChild(0).GetComponent<Collider>());
            }
        }
    }

    public void HandleSpineMesh(GameObject target)
    {
        SpineMesh = target;
        if (SpineMesh != null)
        {
            // Index i serves both SlotsToHide and MeshRegions, so MeshRegions needs at least as
            // many entries as SlotsToHide.
            for (int i = 0; i < SlotsToHide.Length; i++)
            {
                SpineMesh.GetComponent<AvatarClothesSystem>().Hide(SlotsToHide[i]);
                MeshRegions[i].MeshFilterMesh.GetComponent<DefaultMeshRenderer>().SetValues(
                    SpineMesh.GetComponent<AvatarClothesSystem>().DynamicAtlas);
            }

            // Only region 0 is scaled, by the x scale of the source creature's VisualsRoot.
            MeshRegions[0].MeshFilterMesh.transform.localScale *= SpineMesh.GetComponent<CreatureClientObject>().VisualsRoot.transform.localScale.x;
        }
    }

    public override void Stop()
    {
        IsPlaying = false;
    }

    void Update()
    {
        if (IsPlaying)
        {
            // The blood follows Roothead only until elapsed time reaches AnimationLength.
            if (!(((Time.time - TimeStarted) / AnimationLength) >= 1.0f) && bloodSpawn != null)
            {
                bloodSpawn.transform.position = Roothead.transform.position;
            }

            if (Time.time - TimeStarted >= DisablePhysicsAfterTime)
            {
                transform.GetChild(0).GetComponent<Rigidbody>().isKinematic = true;
                transform.GetChild(0).GetComponent<Rigidbody>().detectCollisions = false;
                FloorCollider.GetComponent<Collider>().enabled = false;
                Stop();
            }

            if (SpineMesh != null)
            {
                // Slots are re-hidden every frame while playing, not just once in HandleSpineMesh.
                for (int i = 0; i < SlotsToHide.Length; i++)
                {
                    SpineMesh.GetComponent<AvatarClothesSystem>().Hide(SlotsToHide[i]);
                }
            }
        }
    }

    /// <summary>
    /// Builds a quad of the given size centred on the origin in the XY plane, mapping uvStart to
    /// the bottom-left corner and uvEnd to the top-right. The two triangles 0-1-2 and 3-2-1 share
    /// the diagonal from vertex 1 to vertex 2, and all normals face +Z.
    /// </summary>
    Mesh BuildQuad(float width, float height, Vector2 uvStart, Vector2 uvEnd)
    {
        Mesh quadMesh = new Mesh();
        Vector3[] vertices = new Vector3[4];

        float halfHeight = height * 0.5f;
        float halfWidth = width * 0.5f;

        vertices[0] = new Vector3(-halfWidth, -halfHeight, 0);
        vertices[1] = new Vector3(-halfWidth, halfHeight, 0);
        vertices[2] = new Vector3(halfWidth, -halfHeight, 0);
        vertices[3] = new Vector3(halfWidth, halfHeight, 0);

        Vector2[] uvs = new Vector2[vertices.Length];
        uvs[0] = new Vector2(uvStart.x, uvStart.y);
        uvs[1] = new Vector2(uvStart.x, uvEnd.y);
        uvs[2] = new Vector2(uvEnd.x, uvStart.y);
        uvs[3] = new Vector2(uvEnd.x, uvEnd.y);

        int[] triangles = new int[] { 0, 1, 2, 3, 2, 1 };

        Vector3[] normals = new Vector3[vertices.Length];
        for (int i = 0; i < normals.Length; i++)
        {
            normals[i] = Vector3.forward;
        }

        quadMesh.vertices = vertices;
        quadMesh.uv = uvs;
        quadMesh.triangles = triangles;
        quadMesh.normals = normals;

        return quadMesh;
    }
}
