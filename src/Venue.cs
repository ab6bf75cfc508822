/*
 * Shows one venue as a sprite loaded by its id and tracks whether it can be entered, starting from
 * the data's starts_enabled flag. addIE creates a child object for each interactive element and
 * registers it with GameManager by id.
 */
using UnityEngine;

public class Venue : MonoBehaviour {
	public VenueData data;
	bool isEnabled;

	public void create(VenueData _data) {
		data = _data;

		SpriteRenderer spr = gameObject.AddComponent<SpriteRenderer>();
		isEnabled = data.starts_enabled;
		spr.sprite = Resources.Load<Sprite>("2DAssets/Venue/Venue_" + data.id);
	}

	public bool checkAvailability() {
		return isEnabled;
	}

	public void changeAvailability(bool state) {
		isEnabled = state;
	}

	public void addIE(InteractiveElementData _data) {
		GameObject ie = new GameObject();
		ie.name = "IE_" + _data.id + "[" + _data._name + "]";
		ie.transform.parent = transform;
		ie.AddComponent<InteractiveElement>().create(_data);
		
		GameManager.instance.interactiveElements.Add(_data.id, ie.GetComponent<InteractiveElement>());
	}

    public bool isCloseUp() {
        // HUDManager's right arrow uses this same no-neighbour test to go back instead of moving
        // on.
        return data.id_left == 0 && data.id_right == 0;
    }
}
