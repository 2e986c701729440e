/*
 * Test and TestOff switch a constant highlight on and off on the first Highlighter found on this
 * object or its children, from the inspector's context menu. ShowThisFrameOnly lights that
 * Highlighter in yellow through its On call.
 */
using UnityEngine;
using HighlightingSystem;

public class HighlighterClientObject : MonoBehaviour
{
	void Start()
	{
		
	}

    [ContextMenu("Test Constant On")]
    public void Test()
    {
        transform.GetComponentInChildren<Highlighter>().
            ConstantOn(new Color(1f, 1f, 0f, 0f), 0.25f);
    }

    [ContextMenu("Test Constant Off")]
    public void TestOff()
    {
        transform.GetComponentInChildren<Highlighter>().
            ConstantOff(0.25f);        
    }

    public void ShowThisFrameOnly()
    {
        transform.GetComponentInChildren<Highlighter>().
            On(Color.yellow);
    }

}
