/*
 * Forwards pointer press, enter, exit and release to RubManager while the element is UNLOCKED, so
 * RubManager hears when a pointer comes onto or leaves the object. Create must set the element
 * before any mouse event, since every handler reads its state.
 */
using UnityEngine;

public class IETypeRubbable : MonoBehaviour {
    private InteractiveElement IE;
    public void Create(InteractiveElement _IE)
    {
        IE = _IE;
    }

    void OnMouseDown()
    {
        if (IE.state == IEStates.UNLOCKED)
        {
            RubManager.instance.fingerInside(gameObject);
        }
        // This runs in every state, so a press always also asks for a FAIL dialogue.
        gameObject.SendMessage("displayDial", "FAIL", UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    void OnMouseEnter()
    {
        if(IE.state == IEStates.UNLOCKED)
        {
            RubManager.instance.fingerInside(gameObject);
        }
    }
    void OnMouseExit()
    {
        if(IE.state == IEStates.UNLOCKED)
        {
            RubManager.instance.fingerOutside(gameObject);
        }
    }
    void OnMouseUp()
    {
        if(IE.state == IEStates.UNLOCKED)
        {
            RubManager.instance.fingerOutside(gameObject);
        }
    }
}
