using UnityEngine; 

public class GlobalDepthBias : MonoBehaviour
{
    /// <summary>
    /// Static so AdjustZBasedonY can read it. It stays 1 until a GlobalDepthBias wakes, and the
    /// last one to wake wins.
    /// </summary>
    public static float CurrentDepthBias = 1f;
    public float DepthBias = 1f;
    // Use this for initialization
    void Awake() {
        CurrentDepthBias = DepthBias;
    }

    // Use this for initialization
    void Start() {
    }



    // Update is called once per frame
    void Update() {

    }
}
