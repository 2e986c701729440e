/*
 * ScriptableObject asset holding a single text block, edited in an inspector box of 10 to 40
 * lines.
 */
using UnityEngine;


//---------------------------------------------------------------------------
// Other misc data
//---------------------------------------------------------------------------
public class BatchData : ScriptableObject
{
    [TextArea(10, 40)]
    public string TextLines;
}
