/*
 * Runs one chapter's play session as a singleton. It keeps the interactive elements and venues by
 * id, tracks the current venue and a stack of close-up venues to return to, counts crystals and
 * letter parts, and times the chapter. Init expects both dictionaries to be filled already: it
 * hides every venue but the start one, then wires the triggers and switchables of each element. A
 * venue change happens in two steps: displayVenue or backToPreviousVenue records the target and
 * asks the HUD for a black screen, and switchVenues later swaps the objects and clears the
 * switching flag. saveData and loadData persist per-chapter state through ES2, using keys built
 * from the chapter id and '|'-joined strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	
	
	/// <summary>
	/// Set by the first Start to run; any later copy destroys its own game object.
	/// </summary>
	public static GameManager instance;  
	public ChapterData chapData;
	public AudioSource musicBg;

	/// <summary>
	/// Keyed by element id; AddEffect, triggers, loading and the save string all look elements up
	/// here.
	/// </summary>
	public Dictionary<int, InteractiveElement> interactiveElements;
	public Dictionary<int, Venue> venues;
	public ArrayList inventory;
	private int idCurrentVenue;
	/// <summary>
	/// Stack of boxed venue ids, pushed when a close-up is entered and popped by
	/// backToPreviousVenue.
	/// </summary>
	private ArrayList previousCloseUps;
	
	private int crystalStock;
	private int letterPartStock;
	
	/// <summary>
	/// Time.time baseline for the chapter timer; loadData moves it back by the saved elapsed time
	/// so the timer resumes instead of restarting.
	/// </summary>
	private float timerStart;
	private float totalTime;
	
	/// <summary>
	/// Objects held between prepareSwitchVenue and switchVenues.
	/// </summary>
	private GameObject next;
	private GameObject previous;
	/// <summary>
	/// Blocks further venue changes until switchVenues completes the pending one.
	/// </summary>
	private bool switchingVenue;
	
	void Start() {
		if(instance == null)
		{	
			instance = this;
		}else{
			Destroy(gameObject);	
		}
		interactiveElements =  new Dictionary<int, InteractiveElement>();
		venues = new Dictionary<int, Venue>();
		inventory = new ArrayList();
		previousCloseUps = new ArrayList();
	}
	
	public void AddEffect(InteractiveElementData ie){
		// arg2 of the data names the target element; the dictionary indexer throws
		// KeyNotFoundException if that id is not registered.
		interactiveElements[ie.arg2].addNewEffect(ie);
	}

	public void Init(int idStartVenue) {
		InitVenues(idStartVenue);
		foreach(InteractiveElement ie in interactiveElements.Values){
			InitTrigger(ie);
			InitSwitchable(ie);
		}
		
		crystalStock = 0;
		letterPartStock = 0;
		totalTime = 0;
		timerStart = Time.time;	
		// Requires a Stretch component on the same game object.
		GetComponent<Stretch>().Init();
		HUDManager.instance.SetLetterText(chapData.id);
	}
	

	
	public void createRubManager(){
		// The added RubManager registers itself as RubManager.instance in its Start if none exists
		// yet.
		gameObject.AddComponent<RubManager>();	
	}
	
	public void giveItem(int idItem){
		
		// An id of 0 means no item, and nothing happens.
		if(idItem!=0){
		
			// The asset path is built from the id, so id 7 loads "GameData/Item/Item_7".
			ItemData data = Resources.Load("GameData/Item/Item_"+idItem) as ItemData;
			if (data.isStackable){
				// Stackable ids 4 and 9 only raise GameManager's own counters and best-ever
				// records and never get an inventory slot; other stackables go to the HUD with no
				// sound.
				if(data.id==4){
					SoundManager.instance.playSound("crystal");
					crystalStock++;
					checkMax("chapter"+EscapeGameManager.instance.idChapter+"maxCrystals",crystalStock);
					HUDManager.instance.sideMenuAnim();
				}else if (data.id==9){
					SoundManager.instance.playSound("letter");
					letterPartStock++;
					checkMax("chapter"+EscapeGameManager.instance.idChapter+"maxLetters",letterPartStock);
					HUDManager.instance.sideMenuAnim();
					HUDManager.instance.UpdateLetter();
				}else{
					 HUDManager.instance.createItem(data);
				}
			}else{
				SoundManager.instance.playSound("item");
				HUDManager.instance.createItem(data);
			}
		}
	}
	
	/// <summary>
	/// Stores the larger of the saved value and reference: saved 3 with reference 5 becomes 5, and
	/// saved 5 with reference 3 stays 5. The first call for a key just stores reference.
	/// </summary>
	private void checkMax(string id, int reference){
		if(ES2.Exists(id)){
			ES2.Save(Mathf.Max(ES2.Load<int>(id),reference),id);
		}else{
			ES2.Save(reference,id);
		}
		Debug.Log(id+" -> New Value -> "+ ES2.Load<int>(id));
		
	}
	
	public int getCrystals(){
		return crystalStock;
	}
	
	public int getLetters(){
		return letterPartStock;
	}
	
	
	
	//----------------------    VENUE    ----------------- //
	
	public void InitVenues(int startingVenue){
		
		// Every venue other than the starting one is disabled; the starting venue's active state
		// is left as it is.
		foreach(Venue venue in venues.Values){
			//disable
			if(venue.data.id != startingVenue){		
				venue.gameObject.SetActive(false);
			}
		}
		idCurrentVenue = startingVenue;
		// The starting id must be a key in venues, or the indexer throws.
		HUDManager.instance.setNewVenue(venues[idCurrentVenue].data);
	}
	
	public void displayVenue(int idVenue){
		//enable
		if (idCurrentVenue != 0 && !switchingVenue){
			// Only entering a close-up pushes the venue being left, so going back returns to the
			// venue left when the latest close-up was entered.
			if (venues[idVenue].isCloseUp ()){
				previousCloseUps.Add (idCurrentVenue);
			}
			prepareSwitchVenue(venues[idCurrentVenue].gameObject, venues[idVenue].gameObject);	
			// The current id changes now, before the objects are swapped, so switchVenues reads
			// the target from idCurrentVenue.
			idCurrentVenue = idVenue;
			switchingVenue = true;
		}
	}
	
	public void backToPreviousVenue(){
		if (!switchingVenue && previousCloseUps.Count>0){
			
			int venueId = (int)previousCloseUps[previousCloseUps.Count-1];
			
			prepareSwitchVenue(venues[idCurrentVenue].gameObject, venues[venueId].gameObject);	
			previousCloseUps.RemoveAt(previousCloseUps.Count-1);
			idCurrentVenue = venueId;
			switchingVenue = true;
		}
	}
	
	private void prepareSwitchVenue(GameObject _previous, GameObject _next){
		
		// Clearing the selection keeps an item chosen in one venue from being used in the next.
		InventoryManager.instance.unSelectItem();
		
		previous = _previous;
		next = _next;
		HUDManager.instance.switchBlackScreen(true);
	}
	
	/// <summary>
	/// Call this only after prepareSwitchVenue, which sets previous and next.
	/// </summary>
	public void switchVenues(){
		previous.SetActive(false);
		next.SetActive(true);
		//set hudvenue
		HUDManager.instance.setNewVenue(venues[idCurrentVenue].data);
		HUDManager.instance.switchBlackScreen(false);
		switchingVenue=false;
	}
	
	public void ChangeVenueAccessibility(int idVenue, bool state){
		Debug.Log("Changing "+idVenue+" to "+state);
		venues[idVenue].changeAvailability(state);	
		// The HUD is refreshed with the current venue's data, not with the data of the venue whose
		// accessibility changed.
		HUDManager.instance.setNewVenue(venues[idCurrentVenue].data);
	}
	
	public void InitTrigger(InteractiveElement ie){
		// Each trigger in the element's list sets the starting trigger state on its target;
		// targets that are not registered are skipped.
		foreach (TriggerData data in ie.data.triggersList){
			if (interactiveElements.ContainsKey(data.idTarget)){
				interactiveElements[data.idTarget].setTrigger(data.state);
			}
		}
	}
	
	public void triggerSth(TriggerData data){
		if (interactiveElements.ContainsKey(data.idTarget)){
			interactiveElements[data.idTarget].changeState(data.state);
		}
		// The achievement is reported even when the target element is not registered.
		AchievmentManager.instance.reportAction(AchievmentType.IE_STATE_TIME, data.idTarget, data.state);
	}
	
	public void InitSwitchable(InteractiveElement ie){
		// idType picks which switchable component gets initialised, and that component must exist
		// on the element; other types do nothing.
		if (ie.data.idType == "SWITCHABLE"){
			ie.GetComponent<IESwitchable>().Init();
		}
		if (ie.data.idType == "SWITCHABLE_ITEM"){
			ie.GetComponent<IESwitchableItem>().Init();
		}
		if (ie.data.idType == "SWITCHABLE_ITEM_SUM"){
			ie.GetComponent<IESwitchableItemValue>().Init();
		}
		if (ie.data.idType == "SWITCHABLE_ROTATION"){
			ie.GetComponent<IESwitchableRotation>().Init();
		}
		if (ie.data.idType == "SWITCH_CTRL"){
			ie.GetComponent<IESwitchableControler>().Init();
		}
	}
	
	public void finish(){
		SoundManager.instance.playSound("victoryAchieved");
		// Elapsed seconds since timerStart, including time restored by loadData.
		totalTime = Time.time - timerStart;
		HUDManager.instance.displayDial("Victory Achieved");
		musicBg.Stop ();

		// Rounded to whole seconds before it is stored.
		checkMax("chapter"+EscapeGameManager.instance.idChapter+"bestTime",Mathf.RoundToInt(totalTime));
		checkTotalTime();		
		AchievmentManager.instance.reportAction(AchievmentType.GAME_END, 0, string.Empty);
		AchievmentManager.instance.reportGlobalAction(AchievmentType.ALL_CRISTALS, 0, string.Empty);
		AchievmentManager.instance.reportGlobalAction(AchievmentType.ALL_LETTERS, 0, string.Empty);
		
		HUDManager.instance.EndGame();
		gameObject.SetActive(false);
	}

	private void checkTotalTime(){
		int global = 0;
		for (int i = 1; i <= 4; i++) {
			if(ES2.Exists("chapter"+i+"bestTime")){
				global += ES2.Load<int>("chapter"+i+"bestTime");
			}else{
				return;
			}
		}
	}
	
	public float getTime(){
		return totalTime;
	}

	public float calculateCurrentTime(){
		return Time.time - timerStart;
	}
	
	/// <summary>
	/// Example: 3725.4 rounds to 3725, which gives 5 seconds, 62 minutes mod 60 = 2, and 1 hour, so
	/// "1:02:05". Hours are not zero-padded.
	/// </summary>
	public string timeToString(float t){
		int time = Mathf.RoundToInt(t);
		int numberOfSec = time%60;
		int numberOfMin = ((time-numberOfSec)/60)%60;
		int numberOfHours = ((((time-numberOfSec)/60)-numberOfMin)/60);
		return numberOfHours + ":" + (numberOfMin<10?"0":string.Empty) + numberOfMin + ":" + (numberOfSec<10?"0":string.Empty) + numberOfSec;
	}

	
	
	
	public void saveData(){
		ES2.Save(generateIESave(),"chapter"+EscapeGameManager.instance.idChapter+"IE");
		ES2.Save(generateVenueSave(),"chapter"+EscapeGameManager.instance.idChapter+"Venue");
		
		ES2.Save(crystalStock,"chapter"+EscapeGameManager.instance.idChapter+"crystals");
		ES2.Save(letterPartStock,"chapter"+EscapeGameManager.instance.idChapter+"letters");

		// Saves elapsed seconds so far; loadData subtracts this from timerStart.
		ES2.Save(Time.time - timerStart,"chapter"+EscapeGameManager.instance.idChapter+"timer");
		
		InventoryManager.instance.save();
	}
	
	public void loadData(){
		// The IE key alone decides whether a save exists; the venue, counter and timer keys are
		// then loaded without checks.
		if (ES2.Exists("chapter"+EscapeGameManager.instance.idChapter+"IE")){
			loadIE(ES2.Load<string>("chapter"+EscapeGameManager.instance.idChapter+"IE"));
			loadVenue(ES2.Load<string>("chapter"+EscapeGameManager.instance.idChapter+"Venue"));
			
			crystalStock =  ES2.Load<int>("chapter"+EscapeGameManager.instance.idChapter+"crystals");
			letterPartStock = ES2.Load<int>("chapter"+EscapeGameManager.instance.idChapter+"letters");	
			
			
			float oldTimer = ES2.Load<float>("chapter"+EscapeGameManager.instance.idChapter+"timer");
			// Example: if timerStart is 10 and the saved timer is 100, timerStart becomes -90, so
			// at Time.time 20 the elapsed time reads 110.
			timerStart -= oldTimer;
			
			HUDManager.instance.UpdateLetter();
			HUDManager.instance.updateCrystal(crystalStock);
			
			// idCurrentVenue is not part of the save; it keeps the value set by Init.
			HUDManager.instance.setNewVenue(venues[idCurrentVenue].data);
			InventoryManager.instance.load();
		}
	}
	
	private void loadVenue(string s){
		// Entries look like "1;True|2;False"; only the exact text "True", as written by
		// bool.ToString, makes a venue available.
		string[] arrayOfVenues = s.Split('|');
		
		foreach(string val in arrayOfVenues){
			string[] traiteur = val.Split(';');
			int id = int.Parse(traiteur[0]);
			string state = traiteur[1];
			venues[id].changeAvailability(state=="True");
		}
	}
	
	
	private void loadIE (string s){
		string[] arrayOfIE = s.Split('|');
		
		foreach(string val in arrayOfIE){
			// Fields split on '-': id, state, an optional value to replay as a click, and an
			// optional trigger string.
			string[] traiteur = val.Split('-');
			int id = int.Parse(traiteur[0]);
			string state = traiteur[1];
			
			
			// A value of "0" or an empty value means there is no click to replay; only the two
			// switchable-item types replay one.
			if (traiteur.Length>2 && traiteur[2]!= "0" && traiteur[2]!=string.Empty){
				if(interactiveElements[id].data.idType == "SWITCHABLE_ITEM"){
					Debug.Log("hehe"+traiteur[2]);
					interactiveElements[id].gameObject.GetComponent<IESwitchableItem>().clicked(int.Parse(traiteur[2]));
				}
				
				if(interactiveElements[id].data.idType == "SWITCHABLE_ITEM_SUM"){
					interactiveElements[id].gameObject.GetComponent<IESwitchableItemValue>().clicked(int.Parse(traiteur[2]));
				}
			}
			
			if (traiteur.Length>3 && traiteur[3] != string.Empty){
				interactiveElements[id].loadTriggers(traiteur[3]);
			}
			
			
			
			// The state is applied last, after clicks and triggers have been replayed.
			interactiveElements[id].load(state);
		}
	}
	
	
	private string generateVenueSave(){
		
		// skip drops the separator before the first entry; venues 1 open and 2 closed give
		// "1;True|2;False".
		bool skip = true;
		string s = string.Empty;
		foreach (Venue venue in venues.Values){
			
			if(skip){
				skip = false;
			}else{
				s +="|";
			}
			
			s += venue.data.id + ";" + venue.checkAvailability();
		}
		return s;
	}
	
	private string generateIESave(){
		bool skip = true;
		string s = string.Empty;
		// The order follows dictionary enumeration; loadIE relies on ids, not on position.
		foreach (InteractiveElement ie in interactiveElements.Values){
			
			if(skip){
				skip = false;
			}else{
				s +="|";
			}
			s += ie.save();

		}
		
		return s;
	}
}
