/*
 * Remote control for another interactive element, the one keyed by arg1 in GameManager. Init tells
 * that element to disable its own collider, and each click steps it backward when arg2 is 0 and
 * forward otherwise.
 */
using UnityEngine;

public class IESwitchableControler : MonoBehaviour {

    private InteractiveElementData data;

    public void create(InteractiveElementData _data)
    {
        data = _data;
    }

    public void Init()
    {
        GameManager.instance.interactiveElements[data.arg1].SendMessage("AssumingControl");
    }

	public void clicked () {
        if(data.arg2 == 0)
        {
            GameManager.instance.interactiveElements[data.arg1].SendMessage("clickedReverse");
        }
        else
        {
            GameManager.instance.interactiveElements[data.arg1].SendMessage("clicked");
        }
	}
}
