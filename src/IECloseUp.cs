/*
 * On click, displays the venue whose id is stored in the element data's arg1.
 */
using UnityEngine;

public class IECloseUp : MonoBehaviour {
    private InteractiveElementData data;

    public void create(InteractiveElementData _data)
    {
        data = _data;
    }
    
	public void clicked () {
        GameManager.instance.displayVenue(data.arg1);
	}
}
