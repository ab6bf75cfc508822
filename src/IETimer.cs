/*
 * Delayed click: Activate starts a countdown of arg1 seconds and disables the collider. When it
 * expires, Update sends clicked(0) once to every component on the object that has that method.
 */
using UnityEngine;

public class IETimer : MonoBehaviour {

    private InteractiveElementData data;
    private float timer;
    private bool enabled;
    public void create (InteractiveElementData _data) {
        data = _data;
    }
	public void Activate() {
        timer = UnityEngine.Time.time + data.arg1;
        enabled = true;
        collider.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	    if(enabled && timer < UnityEngine.Time.time)
        {
            SendMessage("clicked",0,UnityEngine.SendMessageOptions.DontRequireReceiver);
            enabled = false;
        }
	}
}
