/*
 * Test driver that paths this Creature to TargetPosition on start and on each F9 press. The
 * coroutine gives up on a blocked target, starts an async A* search, waits frame by frame until
 * IsPathComputed, completes the query with the engine, then calls Move with the vector path and
 * plays TestMixAnimation.
 */
using System.Collections;
using AlsaRa.Server;
using UnityEngine;

public class Test2DCollisionMove : MonoBehaviour
{
    public Transform TargetPosition;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(TraversePath());
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F9))
        {
            StartCoroutine(TraversePath());
        }
    }

    private IEnumerator TraversePath()
    {
        if (SingletonMonoBehaviour<PathfindingEngine>.Instance != null)
        {
            if (SingletonMonoBehaviour<PathfindingEngine>.Instance.IsPositionBlocked(TargetPosition.position) == true)
            {
                Debug.Log("node is blocked");
                yield break;
            }

            AStarSearchQuery query = SingletonMonoBehaviour<PathfindingEngine>.Instance.SearchAsync(transform.position, TargetPosition.position);

            while (query.IsPathComputed == false)
            {
                yield return null;
            }

            // The query is handed back to the engine before its VectorPath is read below.
            SingletonMonoBehaviour<PathfindingEngine>.Instance.CompleteAsyncPathQuery(query);
            if (query.PathFound)
            {
                var nodes = query.VectorPath;
            }

            var myRef = GetComponent<AlsaRa.Server.Creature>();
            myRef.Move(TargetPosition.position, query.VectorPath, false);
            myRef.GetComponent<CreatureAnimationClientObject>().TestMixAnimation();
        }
    }
}
