/*
 * An abstract world object that also runs in edit mode. SetEditorOnlyValuesOnce shows the object's
 * name in the TextMesh on its second child.
 */
using UnityEngine;

[ExecuteInEditMode]
public abstract class TriggerClientObject : WorldClientObject
{
    void Reset()
    {
        
    }

    void Start()
    {
     
    }

    void Update()
    {

    }

    public void SetEditorOnlyValuesOnce()
    {
        transform.GetChild(1).GetComponent<TextMesh>().text = name;
    }
}
