/*
 * Manages the HUD inventory strip as a singleton. items holds slot objects in display order: the
 * first cursor entries hold items and the rest are disabled empty slots. addItem stacks onto a
 * matching slot or fills the slot at cursor; removeItem shifts later slots left and moves the
 * emptied one to the end. The arrows and a tweened container scroll past the visible slot count.
 * When the player selects components of a composite item, the selections are collected until every
 * component is chosen; then one component becomes the composite and the others fade out. save and
 * load persist the occupied slots as "id:qty" entries through ES2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InventoryManager : MonoBehaviour {

	public static InventoryManager instance;

	/// <summary>
	/// Slot GameObjects; removeItem keeps each slot's HUDItem.id in step with its index.
	/// </summary>
	public ArrayList items;
	public GameObject prefabHUDItem;
	public GameObject rightArrow;
	public GameObject leftArrow;
	
	/// <summary>
	/// Number of occupied slots, which is also the index of the next free slot.
	/// </summary>
	private int cursor;

	private GameObject inventoryContainer;
	public GameObject placeholder;
	/// <summary>
	/// How many slots the strip is scrolled to the left.
	/// </summary>
	private int inventoryPos;
	/// <summary>
	/// True while a scroll tween runs, so a further scroll extends the current target.
	/// </summary>
	private bool isMoving;
	
	public int visibleSlots; 
	public int itemPixelOffset;
	
	/// <summary>
	/// Item id of the current selection; 0 means nothing is selected.
	/// </summary>
	private int idUsedItem;
	public GameObject selector;
	private bool firstUpdate;
	
	
	private GameObject matchFound;
	private GameObject usedItem;
	
	private bool componentSelected;

	/// <summary>
	/// Component id to whether it is selected, for the composite in currentComposite.
	/// </summary>
	private Dictionary<int,bool> componentsStatus;
	private ItemData currentComposite;
	private List<ItemData> composite;
	
	List<GameObject> additionnalSelectors;
	
	/// <summary>
	/// Set while a composite is being built; selectItem ignores clicks until transformCoroutine
	/// clears it.
	/// </summary>
	private bool compositeTransitionInProgress;

	
	
	void Start() {
		if(instance == null) {	
			instance = this;
		} else {
			Destroy(gameObject);	
		}
		
		items = new ArrayList();
		items.Add(prefabHUDItem);
		
		// The prefab itself serves as the first slot, placed on the placeholder.
		prefabHUDItem.transform.localPosition = placeholder.transform.localPosition;
		prefabHUDItem.SetActive(true);
		
		cursor=0;
		inventoryPos=0;
		inventoryContainer = prefabHUDItem.transform.parent.gameObject;
		rightArrow.SetActive(false);
		leftArrow.SetActive(false);
		isMoving = false;
		firstUpdate = true;
		Initialize();
		
		additionnalSelectors = new List<GameObject>();
	}
	
	void Update(){
		//should be useless
		if(!firstUpdate){
			firstUpdate = true;
			Initialize();
		}
	}
	
	public void click(bool success){
		GameObject go = getUsedItem();
		if(go !=null){
			HUDItem item = go.GetComponent<HUDItem>();
			if(item.data != null  && success && item.data.isReusable){
			    return;
			}
		}
		
		unSelectItem();
		
		
	}
	
	//If screen was too small for 5 slots, do it again
	private void Initialize(){
		StartCoroutine(waitbeforeCreateSlots());
	}
	
	//Wait to see if pixel offset will update to correct value
	IEnumerator waitbeforeCreateSlots(){
		yield return new WaitForSeconds(.01f);

		UIPanel panel = GetComponent<UIPanel>();
		// Example: a panel 500 wide with an offset of 90 gives 5 visible slots.
		visibleSlots = Mathf.FloorToInt(panel.width/itemPixelOffset);
		
		// Starting at items.Count - 1 grows the list to visibleSlots slots. With 1 slot and 5
		// visible, i runs 0 to 3, adds four slots, and puts each one offset further right of the
		// placeholder.
		for (int i = items.Count-1; i< visibleSlots-1; i++){ 

			GameObject newItem  = Instantiate(prefabHUDItem) as GameObject;
			newItem.transform.parent = prefabHUDItem.transform.parent;			
			newItem.transform.localScale = new Vector3(1,1,1);
			Vector3 pos = placeholder.transform.localPosition;
			newItem.transform.localPosition = new Vector3(pos.x + (itemPixelOffset * (i+1)), pos.y, pos.z);
			newItem.GetComponent<HUDItem>().setData(null,cursor);
			newItem.GetComponent<HUDItem>().disable();
			
			items.Add(newItem);
			
		}
	}
	
	
	public void inventoryRight(){
		inventoryPos++;
		moveInventory(true);
		Debug.Log("Pos : "+inventoryPos+" - cursor "+cursor+" - slots"+visibleSlots);
		checkArrows();
	}
	
	public void inventoryLeft(){
		inventoryPos--;
		Debug.Log("Pos : "+inventoryPos+" - cursor "+cursor+" - slots"+visibleSlots);
		moveInventory(false);
		checkArrows();
	}
	
	public void moveInventory(bool toTheRight){
		TweenPosition tp = inventoryContainer.GetComponent<TweenPosition>();
		tp.from = inventoryContainer.transform.localPosition;
		Vector3 vector = inventoryContainer.transform.localPosition;
		// Scrolling right moves the container left by one slot width.
		int modifier = toTheRight?-itemPixelOffset:itemPixelOffset;
		// During a running tween the new target builds on the previous target, so two quick clicks
		// move two full slots.
		if(isMoving){
			tp.to = new Vector3(tp.to.x+modifier, vector.y, vector.z);
		}else{
			tp.to = new Vector3(vector.x+modifier, vector.y, vector.z);	
		}
		isMoving = true;
		tp.duration = 0.5f;
		tp.animationCurve = AnimationCurve.EaseInOut(0,0,1,1);
		tp.enabled = true;
		// The tween calls moveDone when it finishes, which clears isMoving.
		tp.callWhenFinished = "moveDone";
		tp.eventReceiver = this.gameObject;
		tp.ResetToBeginning();
		tp.Play(true);
	}
	
	public void moveDone(){
		isMoving = false;
	}
	
	private void checkArrows(){
		// Example: at position 0 with 5 visible slots and cursor 7, the right arrow shows because
		// occupied slots lie past the window.
		rightArrow.SetActive(inventoryPos+visibleSlots < cursor);
		leftArrow.SetActive(inventoryPos>0);
	}
	
	public void addItem(ItemData data){
		
		Debug.Log("cursor " + cursor);
		
		
		bool noNewItem = false;
		
		// A stackable item that matches an occupied slot only raises that slot's quantity and uses
		// no new slot.
		if (data.isStackable){
			
			GameObject found = findItem(data);
			if(found!=null){
			
                HUDItem itemHUD = found.GetComponent<HUDItem> ();
                if (itemHUD != null) {
                    noNewItem = true;
                    
					itemHUD.changeQty(true);
                }
			}
		}
		
		if(!noNewItem){
			//Now fetch an available slot
			if (cursor == items.Count) {
			
				GameObject newItem = Instantiate(prefabHUDItem) as GameObject;
				newItem.transform.parent = prefabHUDItem.transform.parent;
				
				newItem.transform.localScale = new Vector3(1,1,1);
				Vector3 lastPos = getItem(items.Count-1).transform.localPosition;
				newItem.transform.localPosition = new Vector3(lastPos.x + itemPixelOffset, lastPos.y, lastPos.z);
				
				newItem.GetComponent<HUDItem>().setData(data,cursor);
				items.Add(newItem);
				
				cursor++;
				
			} else {
				GameObject item = getItem(cursor);
				item.SetActive(true);
				item.GetComponent<HUDItem>().setData(data,cursor);
				cursor++;
			}
		}
		checkArrows();
	}
	
	private GameObject findItem(ItemData data){
		foreach (GameObject item in items){
			
			
			HUDItem itemHUD = item.GetComponent<HUDItem>();
			
			
			if(itemHUD.data != null){
				
				
				Debug.Log("item id"+ itemHUD.id + " slot" + cursor);
				// Only occupied slots (id below cursor) can match.
				if (itemHUD.id < cursor && itemHUD.data.id == data.id){	
					return item;
				}
			}
		}
		return null;
	}

    //Remove Item from Inventory
	public void removeItem(GameObject toRemove){
        HUDItem itemHUD = toRemove.GetComponent<HUDItem>();
		
		// Reusable items are never removed and stay selected.
		if (!itemHUD.data.isReusable){
			if (itemHUD.data.isStackable && itemHUD.getQty()>1){
				itemHUD.changeQty(false);
			}
			else{
               
				int removedItemId = itemHUD.id;
				
				Vector3 newposition = toRemove.transform.localPosition;
				// Each later slot takes the position of the slot before it. Removing B from
				// [A,B,C,D] moves C to B's spot and D to C's, and B goes to D's old spot at the
				// end.
				for (int i = removedItemId+1; i < items.Count; i++){ 
				
				
					GameObject tomove = getItem(i);
					tomove.GetComponent<HUDItem>().id--;
					
					Vector3 oldSlotPosition = tomove.transform.localPosition;
					
					// Any existing tween is destroyed first so only one drives the slot; inactive
					// slots are moved at once.
					if (tomove.activeSelf){					
						TweenPosition tw = tomove.GetComponent<TweenPosition>();
						if(tw != null){
							
							Destroy(tw);
						}
						tw = tomove.AddComponent<TweenPosition>();
						tw.from = oldSlotPosition;
						tw.to = newposition;
						tw.duration = 0.5f;
						tw.animationCurve = AnimationCurve.EaseInOut(0,0,1,1);
						tw.Play(true);	
					}else{
						tomove.transform.localPosition = newposition;
					}
					newposition = oldSlotPosition;
					
				
					// Checked on each pass of the loop, before cursor is decremented, to scroll
					// back when the window sits at the end of the strip.
					if (inventoryPos+visibleSlots >= cursor && inventoryPos != 0){
					
						//take the previous slots
						
						inventoryPos--;
						if (inventoryPos == 0){
							checkArrows();
						}
						moveInventory(false);
						
					
					}				
				}
                toRemove.transform.localPosition = newposition;
				
				toRemove.GetComponent<HUDItem>().disable();
				
				// Moving the emptied slot to the end keeps the list length the same; its id
				// becomes the last index.
				items.RemoveAt(removedItemId);
				items.Add(toRemove);
				cursor--;
                
				toRemove.GetComponent<HUDItem>().id = items.Count-1;

			}
			setUsedItemId(0);
		}
		checkArrows();
    }
	
	private void fadeThenRemove(GameObject toRemove){

		toRemove.SendMessage("fade",true);		
		StartCoroutine(thenRemove(toRemove));
		
	}
	
	/// <summary>
	/// Waits for the half-second fade, removes the slot, then restores its alpha so it can be
	/// reused.
	/// </summary>
	IEnumerator thenRemove(GameObject toRemove){
		yield return new WaitForSeconds(.5f);
		removeItem(toRemove);	
		toRemove.GetComponent<UISprite>().alpha = 1;
	}
	
	private void transformItem(GameObject toTransform, ItemData newData){
		toTransform.SendMessage("fade",true);	
		StartCoroutine(transformCoroutine(toTransform, newData));
	}
	
	/// <summary>
	/// After the fade, swaps in the composite data under the same slot id and fades back in; 0.1 s
	/// later selection is allowed again.
	/// </summary>
	IEnumerator transformCoroutine(GameObject toTransform, ItemData newdata){
		yield return new WaitForSeconds(.5f);
		
		HUDItem item = toTransform.GetComponent<HUDItem>();
		item.setData(newdata,item.id);
		item.fade(false);
		
		
		yield return new WaitForSeconds(.1f);
		
		compositeTransitionInProgress = false;
	}
	
	public bool checkSelection(int id){
		
		return id == idUsedItem;
		
	}
	
	public void selectItem(GameObject go, int id){
		if (!compositeTransitionInProgress){
			// Clicking the selected item id again deselects it.
			if(id == idUsedItem){
				unSelectItem();
			}else{
				setUsedItemId(id);
				setUsedItem(go);
				// A true result means the click was taken as part of a composite selection, so the
				// main selector is not moved.
				if(!checkSelectedComposite(go,id)){
					selector.SetActive(true);
					selector.transform.localPosition = go.transform.localPosition;
				}
			}
		}
	}
	
	public void unSelectItem(){
		selector.SetActive(false);
		setUsedItemId(0);
		setUsedItem(null);
		clearSelectors();
		componentSelected = false;
	}

	
	
	/// <summary>
	/// Example with composite C made of a, b and c: clicking a starts {a:true, b:false, c:false};
	/// clicking b marks it and adds an extra selector; clicking c completes the set and builds C.
	/// Clicking a non-component resets the set, and that item may start a new one.
	/// </summary>
	private bool checkSelectedComposite(GameObject go,int id){
	
		if(componentSelected){
			if(componentsStatus.ContainsKey(id)){
				componentsStatus[id] = true;

				GameObject additSelect = Instantiate(selector) as GameObject;
				
				additSelect.transform.localPosition = go.transform.localPosition;
				additionnalSelectors.Add(additSelect);
				
				foreach (bool state in componentsStatus.Values){
					if(!state){
						return true;
					}
				}
				addComposite(currentComposite);
				unSelectItem();
				
				SoundManager.instance.playSound("goodCombination");
				
				return true;
			}else{
				componentSelected = false;
				clearSelectors();
				componentsStatus.Clear();
			}
			
		}
		if(!componentSelected) {
			composite = new List<ItemData>();
		
			currentComposite = go.GetComponent<HUDItem>().data.partOf;
			
			if(currentComposite!=null){
			
				composite = currentComposite.components;
				
				componentsStatus =  new Dictionary<int, bool>();
				componentSelected = true;
				
				foreach (ItemData d in composite){
					if(id == d.id){
						componentsStatus.Add(d.id,true);
					}else{
						componentsStatus.Add(d.id,false);
					}
				}
			}else{
            	componentSelected = false;
			}
		}
		return false;
	}
	
	private void clearSelectors(){
		foreach (GameObject go in additionnalSelectors){
			Destroy(go);	
		}
		additionnalSelectors.Clear();
	}
	
	/// <summary>
	/// The first component's slot is turned into the composite, and the other components fade and
	/// are removed.
	/// </summary>
	private void addComposite(ItemData item){
		bool kept = true;
		foreach(ItemData data in item.components){
			if (kept){
				kept = false;
				transformItem(findItem(data),item);				
				
			}else{
				fadeThenRemove(findItem(data));
				
			} 
		}
		compositeTransitionInProgress = true;
	}
	
	public void setUsedItemId(int idItem){
		idUsedItem = idItem;
	}
	
	public int getUsedItemId(){
		return idUsedItem;
	}
	
	public void setMatchFound(GameObject target){
		matchFound = target;
		if(matchFound != null){
		}
	}
	
	public void setUsedItem(GameObject go){
		usedItem = go;
		
	}
	
	public GameObject getUsedItem(){
		return usedItem;
	}
	
	private GameObject getItem(int id){
		return (GameObject)items[id];
	}
	
	
	
	
	public void save(){
		string s = string.Empty;
		bool skip = true;
		// Only occupied slots are written, for example "3:1|7:2".
		for ( int i=0;i<cursor;i++){
			
			GameObject go = (GameObject)items[i];
			
			if(skip){
				skip = false;
			}else{
				s +="|";
			}
			HUDItem item = go.GetComponent<HUDItem>();
			s += item.data.id + ":" + item.getQty();
		}
		ES2.Save(s,"chapter"+EscapeGameManager.instance.idChapter+"inventory");
	}
	
	public void load(){
		string s = ES2.Load<string>("chapter"+EscapeGameManager.instance.idChapter+"inventory");
		string[] arrayOfItems = s.Split('|');
		
		
		foreach(string val in arrayOfItems){
			// Empty entries are skipped, so an empty saved string loads nothing.
			if(val == string.Empty){
				continue;
			}
			string[] traiteur = val.Split(':');
			int id = int.Parse(traiteur[0]);
			// Items go through GameManager.giveItem, so sounds and counters run as in play; the
			// quantity is then set on the slot at cursor - 1, the most recently filled one.
			GameManager.instance.giveItem(id);
			if(traiteur.Length>1){	
				getItem(cursor-1).GetComponent<HUDItem>().setQty(int.Parse(traiteur[1]));
			}
		}
	}
	
	public void clean(){
		ES2.Delete("chapter"+EscapeGameManager.instance.idChapter+"inventory");
	}

}
