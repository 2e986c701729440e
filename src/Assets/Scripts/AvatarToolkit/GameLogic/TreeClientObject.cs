using UnityEngine;

/// <summary>
/// The Unity callbacks here are empty; this class adds no behaviour of its own.
/// </summary>
public class TreeClientObject : WorldClientObject
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
