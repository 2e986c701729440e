/*
 * Spawns walking citizens along waypoint paths, one for each path whose match has been completed
 * in the active campaign, and moves them every frame. A path is a GameObject whose children are
 * its waypoints, in order. A CitizenData record holds a citizen's instance, path, current
 * waypoint, direction and speed. Spawn dresses the instance in a skin and places it at a random
 * point on its first segment, and Update walks it from waypoint to waypoint. A citizen that runs
 * off either end of its path reappears at the opposite end in a newly drawn skin.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class RomanCitizen : MonoBehaviour
{
    /// <summary>
    /// Added to the skin candidates on about one draw in ten.
    /// </summary>
    public Texture2D RomanSoldier;
    public Texture2D RomanCenturion;
    /// <summary>
    /// On every skin draw, one entry from this array is picked at random and added to the
    /// candidates.
    /// </summary>
    public Texture2D[] CommonRomanSoldiers;

    public Texture2D[] CitizenSkins;
    
    /// <summary>
    /// The children of each entry are that path's waypoints, in order. Entries match
    /// PathsAvailableAfterMatch by index.
    /// </summary>
    public GameObject[] Paths;

    /// <summary>
    /// The path at index i gets a citizen in Awake only if the match at index i is completed in the
    /// active campaign.
    /// </summary>
    public PlayerProfile.MatchId[] PathsAvailableAfterMatch;

    public GameObject FixedCitizensRoot;

    public GameObject CitizenPrefab;

    /// <summary>
    /// Skins that citizens are wearing right now. GetNewRandomRoamerSkin leaves these out of its
    /// candidates and adds its own pick here.
    /// </summary>
    List<Texture2D> ActiveRoamerSkins = new List<Texture2D>();

    public class CitizenData
    {        
        public GameObject Instance;
        public GameObject Path;
        /// <summary>
        /// Index of the waypoint the citizen last passed. It walks toward index + 1 when Direction
        /// is Right and toward index − 1 when Direction is Left.
        /// </summary>
        public int WaypointNow;

        public CreatureForwardDirectionId Direction;

        /// <summary>
        /// Walking speed in world units per second, drawn once for each citizen between 1.7 and
        /// 2.1.
        /// </summary>
        public float Movement = UnityEngine.Random.Range(1.7f, 2.1f);

        /// <summary>
        /// Sized to the waypoint count. Spawn sets entry i to the distance from waypoint i to
        /// waypoint i + 1, and the last entry stays zero.
        /// </summary>
        public float[] AccumulativeDistance;

        /// <summary>
        /// Moves the instance to a random distance along the segment from WaypointNow to its
        /// neighbour in Direction, with z set to zero. Direction must already be set, and that
        /// neighbour must exist in the path.
        /// </summary>
        public void SetRandomPositionInPath()
        {
            var nextWaypoint = WaypointNow + 1;

            if (Direction == CreatureForwardDirectionId.Left)
            {
                nextWaypoint = WaypointNow - 1;
            }

            var referenceGameObject = Path.transform.GetChild(WaypointNow).gameObject;
            var targetGameObject = Path.transform.GetChild(nextWaypoint).gameObject;

            var referencePosition = new Vector2(referenceGameObject.transform.position.x,referenceGameObject.transform.position.y);
            var targetPosition = new Vector2(targetGameObject.transform.position.x, targetGameObject.transform.position.y);

            Vector2 normal = (targetGameObject.transform.position - referenceGameObject.transform.position).normalized;
            float totalDistance = Vector2.Distance(referencePosition,targetPosition);

            // Example: waypoints at (0,0) and (4,0) give the direction (1,0) and an offset between
            // 0 and 4 along it.
            Vector2 randomPoint = normal * UnityEngine.Random.Range(0f, totalDistance);

            randomPoint.x += referenceGameObject.transform.position.x;
            randomPoint.y += referenceGameObject.transform.position.y;

            Instance.transform.position = new Vector3(randomPoint.x, randomPoint.y, 0);
        }
    }

    List<CitizenData> ActiveCitizens = new List<CitizenData>();

    void Awake()
    {
        for (int pathAvailableIndex = 0; pathAvailableIndex < PathsAvailableAfterMatch.Length; ++pathAvailableIndex)
        {
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.IsMatchCompleted(PathsAvailableAfterMatch[pathAvailableIndex]))
            {                
                // Example: with 4 gated paths, the path at index 1 with 8 waypoints gives 1/4 × 8
                // = 2, so its citizen starts at waypoint 2. The path at index 0 always starts at
                // waypoint 0.
                float percentWalked = pathAvailableIndex / (float)PathsAvailableAfterMatch.Length;

                percentWalked *= Paths[pathAvailableIndex].transform.childCount;

                // Passing null makes Spawn draw a fresh skin.
                Spawn(null,Paths[pathAvailableIndex], (int)percentWalked);
            }
        }
    }

    /// <summary>
    /// Collects as candidates every citizen skin, the soldier on a one-in-ten chance, and one
    /// random common soldier. It removes the skins already being worn and picks one of the rest at
    /// random. If every candidate is worn, it falls back to any citizen skin, which may then
    /// repeat. The pick is recorded as worn before it is returned.
    /// </summary>
    Texture2D GetNewRandomRoamerSkin()
    {
        List<Texture2D> skins = new List<Texture2D>();
        skins.AddRange(CitizenSkins);
        if (UnityEngine.Random.Range(0, 10) == 0)
        {
            skins.Add(RomanSoldier);
        }

        skins.Add(CommonRomanSoldiers[UnityEngine.Random.Range(0, CommonRomanSoldiers.Length)]);

        for (int i = 0; i < ActiveRoamerSkins.Count; ++i)
        {
            // List.Remove drops only the first matching entry, so a texture that appears twice
            // among the candidates can still be picked while it is being worn.
            skins.Remove(ActiveRoamerSkins[i]);
        }

        Texture2D texture = null;

        if (skins.Count > 0)
        {
            texture = skins[RandomNumber.Range(0, skins.Count)];
        }
        else
        {
            texture = CitizenSkins[RandomNumber.Range(0, CitizenSkins.Length)];
        }

        ActiveRoamerSkins.Add(texture);

        return texture;
    }

    /// <summary>
    /// Creates a citizen on the given path starting at waypoint pathPoint and registers it for
    /// Update. It uses randomSkin, or draws a new skin when randomSkin is null.
    /// </summary>
    void Spawn(Texture2D randomSkin, GameObject path,int pathPoint)
    {
        CitizenData citizen = new CitizenData();

        citizen.Instance = Instantiate(CitizenPrefab);
        citizen.Instance.transform.SetParent(transform);
        citizen.Path = path;

        if (randomSkin == null)
        {
            randomSkin = GetNewRandomRoamerSkin();
        }

        citizen.Instance.GetComponent<AvatarClothesSystem>().CreateMaterial_FromPremadeTexture(randomSkin);            
        citizen.Instance.GetComponent<CreatureAnimationClientObject>().Walk(false);

        ActiveCitizens.Add(citizen);

        citizen.AccumulativeDistance = new float[citizen.Path.transform.childCount];

        // The loop stops one short of the end because the last waypoint has no segment after it.
        for (int i = 0; i < citizen.Path.transform.childCount - 1; ++i)
        {
            citizen.AccumulativeDistance[i] = Vector2.Distance(citizen.Path.transform.GetChild(i).position, citizen.Path.transform.GetChild(i+1).position);
        }

        citizen.WaypointNow = pathPoint;

        if (citizen.WaypointNow - 1 > citizen.Path.transform.childCount)
        {
            citizen.WaypointNow = citizen.Path.transform.childCount - 1;
        }

        // A citizen walks Right only when a next waypoint exists and it starts in the first half
        // of the path. Example: with 8 waypoints, a start at 2 walks Right, and a start at 5 or 7
        // walks Left.
        if (citizen.WaypointNow + 1 < citizen.Path.transform.childCount && citizen.WaypointNow <= citizen.Path.transform.childCount/2)
        {
            citizen.Direction = CreatureForwardDirectionId.Right;
        }
        else
        {
            citizen.Direction = CreatureForwardDirectionId.Left;
        }
        

        citizen.Instance.transform.position = citizen.Path.transform.GetChild(citizen.WaypointNow).position;
                
        // This replaces the placement just above. It needs Direction, which was set above, to
        // choose its segment.
        citizen.SetRandomPositionInPath();

        FaceDirection(citizen.Instance, citizen.Direction);
    }

    /// <summary>
    /// Turns root about the y axis only, to 180 degrees for Right and 0 for Left, and keeps its
    /// current local x and z angles.
    /// </summary>
    public static void FaceDirection(GameObject root, CreatureForwardDirectionId id)
    {
        Vector3 euler = root.transform.localRotation.eulerAngles;

        // creature idle model faces to the right
        if (id == CreatureForwardDirectionId.Right)
        {
            euler.y = 180;
        }
        else
        {
            euler.y = 0;
        }

        root.transform.localRotation = Quaternion.Euler(euler);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Moves each citizen toward its next waypoint at its own speed. The waypoint index moves
        // on once the citizen is at least one segment length away from the current waypoint.
        for (int i = 0; i < ActiveCitizens.Count; ++i)
        {
            int nextWaypoint = ActiveCitizens[i].WaypointNow + 1;

            if (ActiveCitizens[i].Direction == CreatureForwardDirectionId.Left)
            {
                nextWaypoint = ActiveCitizens[i].WaypointNow - 1;
            }

            GameObject currentWaypoint = ActiveCitizens[i].Path.transform.GetChild(ActiveCitizens[i].WaypointNow).gameObject;
            GameObject nextWaypointGameObject = ActiveCitizens[i].Path.transform.GetChild(nextWaypoint).gameObject;

                Vector2 current = new Vector2(currentWaypoint.transform.position.x, currentWaypoint.transform.position.y);
            Vector2 next = new Vector2(nextWaypointGameObject.transform.position.x, nextWaypointGameObject.transform.position.y);

            // The unit direction of the current segment in x and y. The instance's z is left
            // unchanged.
            Vector2 normal = (next - current).normalized;

            var position = ActiveCitizens[i].Instance.transform.position;

            // Example: at a speed of 2 and a frame of 1/60 s, the citizen moves about 0.033 units
            // along that direction.
            position.x += Time.deltaTime * ActiveCitizens[i].Movement * normal.x;
            position.y += Time.deltaTime * ActiveCitizens[i].Movement * normal.y;

            ActiveCitizens[i].Instance.transform.position = new Vector3(position.x,position.y,position.z);

            float maxDistance = Vector2.Distance(current,next);


            // Arrival is measured from the start of the segment, so any overshoot is carried into
            // the next segment and not snapped back to the waypoint.
            if (Vector2.Distance(ActiveCitizens[i].Instance.transform.position, current) >= maxDistance)
            {
                bool hitConstraints = false;

                if (ActiveCitizens[i].Direction == CreatureForwardDirectionId.Left)
                {
                    ActiveCitizens[i].WaypointNow -= 1;

                    // When walking left reaches index 0, there is no segment further left, so the
                    // citizen wraps.
                    if (ActiveCitizens[i].WaypointNow - 1 < 0)
                    {
                        hitConstraints = true;
                    }
                }
                else
                {
                    ActiveCitizens[i].WaypointNow += 1;

                    // When walking right reaches the last index, there is no waypoint after it, so
                    // the citizen wraps.
                    if (ActiveCitizens[i].WaypointNow + 1 >= ActiveCitizens[i].Path.transform.childCount)
                    {
                        hitConstraints = true;
                    }                    
                }

                // Wrapping keeps Direction and moves the citizen to the start of its run: the last
                // waypoint for Left, the first for Right.
                if (hitConstraints)
                {
                    if (ActiveCitizens[i].Direction == CreatureForwardDirectionId.Left)
                    {
                        ActiveCitizens[i].WaypointNow = ActiveCitizens[i].Path.transform.childCount - 1;
                    }
                    else
                    {
                        ActiveCitizens[i].WaypointNow = 0;
                    }

                    // The old texture is released before the new draw so it can be picked again.
                    // The draw then records the new texture as worn.
                    ActiveRoamerSkins.Remove(ActiveCitizens[i].Instance.GetComponent<AvatarClothesSystem>().DynamicAtlas);
                    ActiveCitizens[i].Instance.GetComponent<AvatarClothesSystem>().ApplyNewTextureForDynamicMaterial(GetNewRandomRoamerSkin());
                    ActiveCitizens[i].Instance.transform.position = ActiveCitizens[i].Path.transform.GetChild(ActiveCitizens[i].WaypointNow).position;
                }                
            }
        }
    }
}
