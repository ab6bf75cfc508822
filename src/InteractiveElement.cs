/*
 * Builds and drives one clickable scene element from its data. create positions a sprite and box
 * collider, applies the start state, and adds behaviour components chosen by type and by which
 * lists are filled. State changes pass through changeState, where per-state trigger counters must
 * reach zero first. Each effect added with addNewEffect gets matching slots in uses, needed items
 * and given items, and the element becomes USED once every slot is marked. save writes one
 * dash-separated string, which load and loadTriggers read back in parts.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * Function: Class that manages everything which is clickable, including clickable PNG items
 */

/// <summary>
/// Interactive element.
/// </summary>
public class InteractiveElement : MonoBehaviour {
	public InteractiveElementData data;
	public List<InteractiveElementData> datas;
	/// <summary>
	/// One flag per entry in datas, in the same order.
	/// </summary>
	private List<bool> uses;
	public IEStates state;

	/// <summary>
	/// Maps a state name to how many more changeState calls it needs before it applies.
	/// </summary>
	private Dictionary<string, int> triggers;
	private List<int> neededItem;

	private List<int> givenItem;	// Some IE give an item after use, so we need to store them

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		if (state == IEStates.HIDDEN) {
			this.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// self used
	/// </summary>
	public void used() {
		state = IEStates.USED;
		GetComponent<BoxCollider>().enabled = false;
		this.hideAnim();
	}

	public void used(int idEffect) {
		// Marking the same effect twice does nothing. Marking the last unmarked effect makes the
		// whole element USED.
		if (!uses[idEffect]) {
			uses[idEffect] = true;
			if (checkAllEffects()) {
				used();
			}
		}
	}

	private bool checkAllEffects() {
		foreach (bool tmp in uses) {
			if (tmp == false) {
				return false;
			}
		}
		return true;
	}

	public bool checkUsed(int id) {
		return uses[id];
	}

	/// <summary>
	/// Disable IE
	/// </summary>
	public void disableIE() {
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Gets the id effect.
	/// </summary>
	/// <returns>The id effect.</returns>
	public int getIdEffect(int item) {
		// For the two switchable item types, the item id is itself the effect index. Otherwise the
		// index is the item's position in neededItem, and an unknown item falls back to 0. For
		// example, neededItem [12, 40] with item 40 gives 1.
		if (data.idType == "SWITCHABLE_ITEM") {
			return item;
		} else if (data.idType == "SWITCHABLE_ITEM_SUM") {
			return item;
		} else {
			for (int i = 0; i < neededItem.Count; i++) {
				if (item == neededItem[i])
					return i;
			}
			return 0;
		}
	}

	/// <summary>
	/// allow ie to be displayed
	/// </summary>
	private void displayAnim() {
		// A hidden element is only reactivated, with no fade. Any other state gets a new alpha
		// tween from 0 to 1 over 0.75 seconds.
		if (state == IEStates.HIDDEN) {
			this.gameObject.SetActive(true);
		} else {
			Unity2dTweenAlpha tween = this.gameObject.AddComponent<Unity2dTweenAlpha>();
			tween.Play(.75f, 0, 1);
		}
	}

	/// <summary>
	/// hide ie
	/// </summary>
	private void hideAnim() {
		// HIDDEN and NULL elements are switched off at once. Others fade out over 0.75 seconds and
		// stay active.
		if (state == IEStates.HIDDEN || state == IEStates.NULL) {
			this.gameObject.SetActive(false);
		} else {
			Unity2dTweenAlpha tween = this.gameObject.AddComponent<Unity2dTweenAlpha>();
			tween.Play(.75f, 1, 0);
		}
	}
	/// <summary>
	/// Checks the needed item.
	/// </summary>
	/// <returns><c>true</c>, if needed item was checked, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	public bool checkNeededItem(int id) {
		foreach (int tmp in neededItem) {
			if (id == tmp) {
				return true; 
			}
		}

		if (data.idType == "SWITCHABLE_ITEM") {
			if (this.gameObject.GetComponent<IESwitchableItem>().canUseItem(id))
				return true;
		} else if (data.idType == "SWITCHABLE_ITEM_SUM") {
			if (this.gameObject.GetComponent<IESwitchableItemValue>().canUseItem(id))
				return true;
		}
		return false;
	}

	public bool hasSecondaryEffects() {
		return datas.Count > 1;
	}

	/// <summary>
	/// Changes the state.
	/// </summary>
	/// <param name="_state">State.</param>
	public void changeState(string _state) {
		bool update = false;
		// For example, two setTrigger("UNLOCKED") calls make the count 2: the first
		// changeState("UNLOCKED") lowers it to 1 and the second applies the state. Counts are
		// never reset, so once they reach zero every later call applies. A state with no counter
		// applies at once.
		if (triggers.ContainsKey(_state)) {
			/* decrease value link to this trigger */
			triggers[_state]--;
			if (triggers[_state] <= 0) {
				/* update is this trigger is at 0 */
				update = true;
			}
		} else {
			/* update if this trigger is not in the trigger database */
			update = true;
		}
		if (update) {
			forceChangeState(_state);
		}
	}

	public void forceChangeState(string _state) {
		switch(_state) {
		case "UNLOCKED":
			// This check runs before state is overwritten, so the previous state decides between
			// reactivating and fading.
			if (!gameObject.activeSelf || state == IEStates.HIDDEN) {
				displayAnim();
			}
			state = IEStates.UNLOCKED;
			this.gameObject.SetActive(true);
			this.collider.enabled = true;

			if (data.dialogList.Count != 0) {
				IEDialog pe = this.gameObject.GetComponent<IEDialog>();
				if (pe != null) {
					pe.displayDial("TRIGGERED");
				}
			}
			if (data.idType == "TIMED_TRIGGER") {
				this.SendMessage("Activate");
			}
			break;
		case "LOCKED":
			if (!gameObject.activeSelf || state == IEStates.HIDDEN) {
				displayAnim();
			}
			state = IEStates.LOCKED;
			this.gameObject.SetActive(true);
			// A locked element stays clickable only if it has dialog to show.
			if (data.dialogList.Count == 0) {
				this.collider.enabled = false;
			} else {
                this.collider.enabled = true;
            }
			break;
		case "HIDDEN":
			// hideAnim runs before the new state is stored, so the fade choice depends on the
			// previous state.
			hideAnim();
			state = IEStates.HIDDEN;
            this.collider.enabled = false;
            break;
		case "USED":
			hideAnim();
			state = IEStates.USED;
			this.collider.enabled = false;
			break;
		}
	}

	private string stateToString() {
		switch(state) {
		case IEStates.HIDDEN:
			return "HIDDEN";
		case IEStates.LOCKED:
			return "LOCKED";
		case IEStates.UNLOCKED:
			return "UNLOCKED";
		case IEStates.USED:
			return "USED";
		// Any other state, such as NULL, is saved as HIDDEN.
		default:
			return "HIDDEN";
		}
	}

	#region Init
	/// <summary>
	/// Create the specified _data.
	/// </summary>
	/// <param name="_data">Data.</param>
	public void create(InteractiveElementData _data) {
		/* init variables */
		uses = new List<bool>();

		givenItem = new List<int>();
		// givenItem starts with 0 for the first effect, so its indices line up with datas and
		// uses.
		givenItem.Add(0);
		neededItem = new List<int>();
		datas = new List<InteractiveElementData>();
		datas.Add(_data);
		// The data's own list replaces the empty one, so addNewEffect later appends to that list.
		neededItem = _data.neededItem;

		uses.Add(false);

		triggers = new Dictionary<string, int>();
		/* store data */
		data = _data;

		/* add script which manages clickable entity on the interactive element */
		gameObject.AddComponent<IETypeClickable>();

		/* tweak the sprite */
		SpriteRenderer spr = gameObject.AddComponent<SpriteRenderer>();
		spr.sprite = Resources.Load<Sprite>("2DAssets/IE/IE_" + data.id);

		float X, Y;
		// Without a sprite, the data's dimension (divided by 100) gives the size.
		if (spr.sprite == null) {
			X = data.dimension.x / 100;
			Y = data.dimension.y / 100;
		} else {
			X = spr.bounds.size.x;
			Y = spr.bounds.size.y;
		}
		// The data position is a top-left corner at 100 pixels per unit. It is turned into a
		// centre, y is flipped within 5.76 units, and 5.12 and 2.88 are subtracted. For example,
		// position (0,0) with a 1x1 sprite gives xPos 0.5 and yPos 5.26, so localPosition (-4.62,
		// 2.38, 0).
		float xPos = data.position.x / 100 + X / 2;
		float yPos = 5.76f - (data.position.y / 100 + Y / 2);


		transform.localPosition = new Vector3(xPos - 5.12f, yPos - 2.88f, 0);


		/* add box collider to make this item clickable */
		BoxCollider boxC = gameObject.AddComponent<BoxCollider>();


		// For the collider, non-zero data dimensions override the sprite size. Each side is then
		// raised to at least 0.5 units unless it is zero, so 0.2 becomes 0.5.
		if (spr.sprite != null) {
			if (data.dimension.x != 0) {
				X = data.dimension.x / 100;
			}
			if (data.dimension.y != 0) {
				Y = data.dimension.y / 100;
			}
		}
		
		if (X < .5f && X != 0) {
			X = .5f;
		}
		if (Y < .5f && Y != 0) {
			Y = .5f;
		}

		// Depth comes from position.z: the collider's z size is its negative and the sorting order
		// is z + 1.
		boxC.size = new Vector3(X,Y,-data.position.z);
		spr.sortingOrder = (int)data.position.z+1;

		// triggers is still empty here, so the start state always applies immediately.
		changeState(data.idStartState);

		// Each type adds at most one behaviour component. ITEM, SCENERY and unlisted types add
		// none.
		switch(data.idType) {
		case "ITEM":
			break;
		case "CLOSEUP":
			gameObject.AddComponent<IECloseUp>().create(data);
			break;
		case "SCENERY":
			break;
		case "SWITCHABLE":
			gameObject.AddComponent<IESwitchable>().create(data);
			break;
		case "SWITCHABLE_ROTATION":
			gameObject.AddComponent<IESwitchableRotation>().create(data);
			break;
		case "SWITCHABLE_ITEM":
			gameObject.AddComponent<IESwitchableItem>().create(data);
			break;
		case "SWITCHABLE_ITEM_SUM":
			gameObject.AddComponent<IESwitchableItemValue>().create(data);
			gameObject.GetComponent<IESwitchableItemValue>().setOriginalSprite(spr.sprite);
			break;
		case "SWITCH_CTRL":
			gameObject.AddComponent<IESwitchableControler>().create(data);
			break;
		case "TRIGGERED":
			gameObject.AddComponent<IETriggered>().create(data);
			break;
		case "TIMED_TRIGGER":
			gameObject.AddComponent<IETimer>().create(data);
			break;
		case "VICTORY_ACHIEVED":
			gameObject.AddComponent<IEEnd>();
			break;
		}
		
		// These components are added regardless of type, one for each non-empty list or set flag.
		if (data.triggersList.Count > 0) {
			gameObject.AddComponent<IETriggerStuff>().create(data);
		}
		if (data.itemList.Count > 0) {
			gameObject.AddComponent<IEItem>().create(data);
		}
		if (data.dialogList.Count > 0) {
			gameObject.AddComponent<IEDialog>().create(data);
		}
		if (!string.IsNullOrEmpty(data.sound)) {
			gameObject.AddComponent<IESound>().create(data);
		}
		if (data.isRubbable) {
			gameObject.AddComponent<IETypeRubbable>().Create(this);
			GameManager.instance.createRubManager();
		}
	}
	#endregion

	/// <summary>
	/// Sets the trigger status of this IE.
	/// </summary>
	/// <param name="_state">State.</param>
	public void setTrigger(string _state) {
		// Each call raises the count needed for that state by one, starting at 1.
		if (triggers.ContainsKey(_state)) {
			triggers[_state]++;
		} else {
			triggers.Add(_state, 1);
		}
	}

	public void addNewEffect(InteractiveElementData _data) {
		datas.Add(_data);
		uses.Add(false);
		IETriggerStuff stuff = GetComponent<IETriggerStuff>();
		if (stuff != null) {
			stuff.addTrigger(_data);
		}

		// If there is no IEItem yet, one is created from the first effect's data before this
		// effect is added to it.
		if (_data.itemList.Count > 0) {
			IEItem item = GetComponent<IEItem>();
			if (item == null) {
				item = gameObject.AddComponent<IEItem>();
				item.create(data);
			}
			item.addEffect(_data);
		}

		// Only the effect's first needed item is kept. It and arg1 land at the same index as the
		// new uses slot.
		neededItem.Add(_data.neededItem[0]);
		givenItem.Add(_data.arg1);
	}



	#region Save and Load data
	/// <summary>
	/// Save current data.
	/// </summary>
	public string save() {
		string stateTriggers = string.Empty;

		// Entries are joined with ';' and each key is joined to its count with '!', in dictionary
		// order. For example, element 7 of a plain type in state LOCKED with triggers {UNLOCKED:
		// 2} saves "7-LOCKED-0-UNLOCKED!2".
		if (triggers.Count != 0) {
			bool first = true;
			foreach(string key in triggers.Keys) {
				if (triggers[key].ToString().Length > 0) {
					if (first) {
						first = false;
					} else {
						stateTriggers += ";";
					}
					stateTriggers += key + "!" + triggers[key];
				}
			}
		}

		if (data.idType == "SWITCHABLE_ITEM") {
			return (data.id + "-" + stateToString() + "-" + GetComponent<IESwitchableItem>().getCurrentSprite() + "-" + stateTriggers);
		} else if (data.idType == "SWITCHABLE_ITEM_SUM") {
			return (data.id + "-" + stateToString() + "-" + GetComponent<IESwitchableItemValue>().getCurrentSprite() + "-" + stateTriggers);
		} else {
			return (data.id + "-" + stateToString() + "-0-" + stateTriggers);
		}
	}

	public void load(string s) {
		// A loaded state name skips the trigger counters and is applied directly.
		forceChangeState(s);
	}

	public void loadTriggers(string s) {
		Debug.Log(this.name + " "+ s);
		// Pieces without exactly one '!' or with an empty count are skipped. A non-numeric count
		// makes int.Parse throw. Loaded counts replace existing ones.
		string[] triggerStates = s.Split(';');
		foreach (string state in triggerStates) {
			string[] _state = state.Split('!');
			if (_state.Length == 2 && !string.IsNullOrEmpty(_state[1])) {
				triggers[_state[0]] = int.Parse(_state[1]);
			}
		}
	}

	public void clean() {
		// Removes this element's saved ES2 entry, keyed by "IE_" plus its id.
		ES2.Delete("IE_" + data.id);
	}
	#endregion
}
