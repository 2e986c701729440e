using UnityEngine;

/// <summary>
/// Adds only an empty Update to WorldClientObject.
/// </summary>
public class FieldClientObject : WorldClientObject
{
    // Update is called once per frame
    void Update()
    {

    }

}
