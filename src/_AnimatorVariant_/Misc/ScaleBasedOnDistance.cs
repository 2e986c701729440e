/*
 * Each frame scales every direct child of Root uniformly by its vertical distance from
 * DistanceMinReference, as a fraction of the height gap up to DistanceMaxReference.
 */
using UnityEngine;

public class ScaleBasedOnDistance : MonoBehaviour {

    public float MinScale;
    public float MaxScale;
    public GameObject Root;

    public GameObject DistanceMinReference;
    public GameObject DistanceMaxReference;


	void Update () {

        var dist = DistanceMaxReference.transform.position.y - DistanceMinReference.transform.position.y;

        for (int i = 0; i < Root.transform.childCount; i++)
        {
            var distanceBetweenMin = Mathf.Abs(Root.transform.GetChild(i).position.y - DistanceMinReference.transform.position.y);

            var lerpValue = distanceBetweenMin / dist;


            // Because of Abs, a child below the min reference scales by its distance just as one
            // above does; Lerp clamps the fraction to 0–1, so a child halfway up gets the midpoint
            // scale.
            var scaleToApply = Mathf.Lerp(MinScale, MaxScale, lerpValue);

            Root.transform.GetChild(i).localScale = new Vector3(scaleToApply, scaleToApply, scaleToApply);
        }

    }
}
