/*
 * Moves one shared selector UI object so it frames the chosen button. It takes the button's rect
 * size, snaps to the button by briefly parenting under it, then reparents to a root canvas and
 * sets its sibling order. The target is kept in the NextFrame_ fields. SetSelectorTo applies it at
 * once, and LateUpdate reapplies it every frame while a selector is set, so it follows later size
 * and layout changes. Next/previous navigation skips inactive buttons, and one selection can be
 * saved and restored.
 */
using UnityEngine;
using UnityEngine.UI;

// The selector is a special object located under the canvas which is bound to a button (or group of screen elements)
// Move the selector into position under the canvas and buttons the user can navigate with
public class SelectorManager : SingletonMonoBehaviour< SelectorManager >
{
    //Unity only refreshes sizeDelta occasionally and on change of visibility, 
    //stage it for a later frame (but starting 2 frames after the core selector function was called)
    GameObject NextFrame_SelectorToUse;     
    GameObject NextFrame_SelectorToBindObject;   
    GameObject NextFrame_RootCanvas;
    bool NextFrame_SetAsFirstSibling;

    //Everything in the main menu that we have to consider for the selector
    public GameObject[] ToSelect_MainMenuButtons;

    //Tell the selector to animate inward to the button
    //By scaling the selected button up and down over time
    public float ScaleAnimationSpeed;

    //Save a selection which we can restore later, sometimes when playing sounds, then deactivating selector
    GameObject Saved_SelectorToUse;
    GameObject Saved_SelectorToBindObject;
    GameObject Saved_RootCanvas;
    bool Saved_SetAsFirstSibling;

    /// <summary>
    /// This is the button last passed to SetSelectorTo. The navigation methods look it up by
    /// reference to find the current index, so it must be one of the array's entries for next or
    /// previous to move anything.
    /// </summary>
    public GameObject SelectedButtonForSelector { get; private set; }

    //----------------------------------------------------------------------------------------------
    void Update()
    {
    }


    //----------------------------------------------------------------------------------------------
    void LateUpdate()
    {
        // The transformation is reapplied every frame rather than once, so the selector picks up
        // the bound button's size and position after Unity refreshes layout.
        if( NextFrame_SelectorToUse != null )
        {
            ApplySelectorTransformation();
        }
    }

    void ApplySelectorTransformation()
    {
        // Copying the bound button's rect size makes the selector cover it exactly.
        NextFrame_SelectorToUse.GetComponent<RectTransform>().sizeDelta = NextFrame_SelectorToBindObject.transform.GetComponent<RectTransform>().rect.size;
        // Parenting under the button and zeroing its positions puts the selector on the button.
        // SetParent keeps world position by default, so moving it to the canvas afterwards leaves
        // it there.
        NextFrame_SelectorToUse.transform.SetParent( NextFrame_SelectorToBindObject.transform );
        NextFrame_SelectorToUse.transform.localPosition = Vector3.zero;
        NextFrame_SelectorToUse.transform.position = Vector3.zero;
        NextFrame_SelectorToUse.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;;
        NextFrame_SelectorToUse.transform.SetParent( NextFrame_RootCanvas.transform );
        // Scale and z are reset after moving to the canvas, because keeping world position can
        // carry over the scale or depth the selector had under the button.
        NextFrame_SelectorToUse.transform.localScale = Vector3.one;
        NextFrame_SelectorToUse.transform.localPosition = new Vector3( NextFrame_SelectorToUse.transform.localPosition.x, NextFrame_SelectorToUse.transform.localPosition.y, 0 );

        // Sibling order decides draw order under the canvas: first draws behind the other
        // children, last draws on top of them.
        if( NextFrame_SetAsFirstSibling )
        {
            NextFrame_SelectorToUse.transform.SetAsFirstSibling();
        }
        else
        {
            NextFrame_SelectorToUse.transform.SetAsLastSibling();
        }
    }

    public void SetSelectorToFirstAvailable( GameObject selector, GameObject[] lista, GameObject rootCanvasToPlaceSelector, bool setAsFirstSibling = false )
    {
        // Clearing first means that if no entry is active, the selector stops being reapplied.
        // SelectedButtonForSelector keeps its old value in that case.
        NextFrame_SelectorToUse = null;
        
        // This picks the lowest-index active entry; for [hidden, A, B] it binds to A.
        for( int i = 0; i < lista.Length; i++ )
        {
            if( lista[ i ].activeSelf )
            {
                SetSelectorTo( selector, lista[ i ], rootCanvasToPlaceSelector, setAsFirstSibling );
                break;
            }
        }
    }

    /// <summary>
    /// Whatever is staged is copied, including a null selector, so restoring an unused slot sets
    /// every target, and SelectedButtonForSelector, to null.
    /// </summary>
    public void SaveCurrentSelectorToSlot1()
    {
        Saved_SelectorToUse = NextFrame_SelectorToUse;
        Saved_SelectorToBindObject = NextFrame_SelectorToBindObject;
        Saved_RootCanvas = NextFrame_RootCanvas;
        Saved_SetAsFirstSibling = NextFrame_SetAsFirstSibling;
    }

    public void RestoreCurrentSelectorFromSlot1()
    {
        SetSelectorTo( Saved_SelectorToUse, Saved_SelectorToBindObject, Saved_RootCanvas, Saved_SetAsFirstSibling );
    }

    public void SetSelectorTo( GameObject selector, GameObject bindToObject, GameObject rootCanvasToPlaceSelector, bool setAsFirstSibling = false )
    {
        NextFrame_SelectorToUse = selector;
        NextFrame_SelectorToBindObject = bindToObject;
        NextFrame_RootCanvas = rootCanvasToPlaceSelector;
        NextFrame_SetAsFirstSibling = setAsFirstSibling;
        SelectedButtonForSelector = bindToObject;

        if( NextFrame_SelectorToUse != null )
        {
            ApplySelectorTransformation();
        }
    }

    /// <summary>
    /// It returns 0 both when the current button is first and when it isn't in the array, so
    /// callers can't tell those cases apart.
    /// </summary>
    public int GetSelectorIndex( GameObject[] buttons )
    {
        for( int i = 0; i < buttons.Length; i++ )
        {
            if( buttons[ i ] == SelectedButtonForSelector )
            {
                return i;
            }
        }

        return 0;
    }

    public void SetSelectToNext( GameObject selector, GameObject[] buttons, GameObject rootCanvas,
        bool wrap = false, bool setAsFirstSibling = false, bool playAudio = true )
    {
        // If the current button isn't in the array, the loop finds nothing and the selector
        // doesn't move.
        for( int i = 0; i < buttons.Length; i++ )
        {
            if( buttons[ i ] == SelectedButtonForSelector )
            {
                GameObject next = null;

                for( int j = i + 1; j < buttons.Length; j++ )
                {
                    if( buttons[ j ].activeSelf )
                    {
                        next = buttons[ j ];
                        break;
                    }
                }

                // When only inactive entries follow, it returns without moving, even with wrap
                // set. Wrapping happens only when the current button is the array's very last
                // entry. For example, with [A, B, hidden] and B selected, nothing moves.
                if( next == null && i < buttons.Length - 1 )
                {
                    return;
                }

                if( i == buttons.Length - 1 )
                {
                    // This wraps to entry 0 without checking that it is active.
                    if( wrap )
                    {
                        SetSelectorTo( selector, buttons[ 0 ], rootCanvas, setAsFirstSibling );

                        if( playAudio )
                        {
                            AudioManager.Instance.PlaySfx( SoundFxId.UISelectorMove );
                        }
                    }
                }
                else
                {
                    SetSelectorTo( selector, next, rootCanvas, setAsFirstSibling );

                    if( playAudio )
                    {
                        AudioManager.Instance.PlaySfx( SoundFxId.UISelectorMove );
                    }
                }

                break;
            }
        }
    }

    public void SetSelectToPrevious( GameObject selector, GameObject[] buttons, GameObject rootCanvas,
        bool wrap = false, bool setAsFirstSibling = false, bool playAudio = true )
    {
        for( int i = 0; i < buttons.Length; i++ )
        {
            if( buttons[ i ] == SelectedButtonForSelector )
            {
                GameObject next = null;

                // The search walks backwards from the entry before the current one and takes the
                // first active button.
                for( int j = i - 1; j >= 0; j-- )
                {
                    if( buttons[ j ].activeSelf )
                    {
                        next = buttons[ j ];
                        break;
                    }
                }

                // This mirrors SetSelectToNext: only when the current button is entry 0 can wrap
                // move the selector, to the last entry, which is used even if inactive.
                if( next == null && i > 0 )
                {
                    return;
                }

                if( i == 0 )
                {
                    if( wrap )
                    {
                        // Here the sound plays before the move, the reverse of the order in
                        // SetSelectToNext.
                        if( playAudio )
                        {
                            AudioManager.Instance.PlaySfx( SoundFxId.UISelectorMove );
                        }

                        SetSelectorTo( selector, buttons[ buttons.Length - 1 ], rootCanvas, setAsFirstSibling );
                    }
                }
                else
                {
                    if( playAudio )
                    {
                        AudioManager.Instance.PlaySfx( SoundFxId.UISelectorMove );
                    }

                    SetSelectorTo( selector, next, rootCanvas, setAsFirstSibling );
                }

                break;
            }
        }
    }
}
