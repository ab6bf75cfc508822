/*
 * Builds the current chapter's scene objects from Resources data each time load runs, first at
 * Start. It mutes SoundManager, discards the previous chapter root and clears GameManager's venue
 * and element collections. It then loads the chapter chosen in EscapeGameManager and starts its
 * music. Venues become children of a new chapter root and elements are handed to their venues.
 * SCENERY_BIS elements become effects that set trigger states, and switchable pictures are
 * attached according to their element type. GameManager is then started at the chapter's start
 * venue and loads saved data, and sound is enabled again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EscapeDataManager : MonoBehaviour {

	public bool UseLocalData;


	GameObject chapter;

	// Use this for initialization
	void Start () {
		load ();
	}

	public void load(){

		SoundManager.instance.enabled = false;	//To avoid playing sounds while loading data
		

		if (chapter != null) {
			Destroy (chapter);			//Destroying Scriptable data. Except scenery, should be destroyed by Garbage collector
			Resources.UnloadUnusedAssets();
		}
		
		GameManager.instance.venues.Clear();
		GameManager.instance.interactiveElements.Clear();

		// The path is built from the chapter id, so chapter 2 reads Chapter_2; a missing asset
		// makes the following lines throw.
		ChapterData chapterData = Resources.Load<ChapterData>("GameData/Chapter/Chapter_"+EscapeGameManager.instance.idChapter);		
		
		GameManager.instance.chapData = chapterData;
		GameManager.instance.musicBg.clip = chapterData.ambianceMusic;
		GameManager.instance.musicBg.Play();

		chapter = new GameObject ();
		chapter.name = chapterData._name;
		chapter.transform.parent = GameManager.instance.gameObject.transform;


		// Loads every venue asset under GameData/Venue, with no filter by chapter.
		VenueData[] venuesSO =  Resources.LoadAll<VenueData>("GameData/Venue/");

		Hashtable hashVenue = new Hashtable ();


		//Creating venues As gameobjects
		foreach (VenueData venue in venuesSO) {
			GameObject objVenue = new GameObject();
			objVenue.AddComponent<Venue>().create(venue);
			objVenue.name = "Venue_"+venue.id+"["+venue._name+"]";
			objVenue.transform.parent = chapter.transform	;
			// A duplicate venue id makes Add throw. The table maps venue ids to objects for the
			// element pass below.
			hashVenue.Add (venue.id,objVenue );
			GameManager.instance.venues.Add(venue.id, objVenue.GetComponent<Venue>());
		}

		InteractiveElementData[] iesSO = Resources.LoadAll<InteractiveElementData> ("GameData/InteractiveElement/");
		List<InteractiveElementData> ieSceneryBis = new List<InteractiveElementData> ();
		//Filling Venues with Interactive Elements
		foreach (InteractiveElementData ied in iesSO) {
			// An idVenue with no created venue returns null from the Hashtable, and the
			// GetComponent call then throws.
			if(ied.idType != "SCENERY_BIS"){
			((GameObject)hashVenue[ied.idVenue]).GetComponent<Venue>().addIE(ied);
			}else{
				ieSceneryBis.Add(ied);
			}
		}
		
		//Adding title backgrounds trigger & effect
		foreach (InteractiveElementData ied in ieSceneryBis) {
			GameManager.instance.AddEffect(ied);
			foreach (TriggerData trig in ied.triggersList) {
				// Targets are looked up in GameManager's element collection, which was cleared at
				// the start of load.
				GameManager.instance.interactiveElements[trig.idTarget].GetComponent<InteractiveElement>().setTrigger(trig.state);
			}
		}

		SwitchableData[] swSO = Resources.LoadAll<SwitchableData> ("GameData/SwitchablePicture/");
		foreach (SwitchableData sw in swSO) {
			InteractiveElementData refIE = sw.IE;
			// Element types other than the four listed are skipped.
			switch(refIE.idType){
			case "SWITCHABLE" :
				GameManager.instance.interactiveElements[sw.IE.id].GetComponent<IESwitchable>().addSwitchablePicture(sw);
				break;
			case "SWITCHABLE_ROTATION" :
				GameManager.instance.interactiveElements[sw.IE.id].GetComponent<IESwitchableRotation>().addSwitchablePicture(sw);
				break;
			case "SWITCHABLE_ITEM" :
				GameManager.instance.interactiveElements[sw.IE.id].GetComponent<IESwitchableItem>().addSwitchablePicture(sw);
				break;
			case "SWITCHABLE_ITEM_SUM" :
				GameManager.instance.interactiveElements[sw.IE.id].GetComponent<IESwitchableItemValue>().addSwitchablePicture(sw);
				break;
			}
		}


		// Runs only after all venues, elements and pictures have been attached.
		GameManager.instance.Init(chapterData.startVenue);
		GameManager.instance.loadData();
		
		
		
		HUDManager.instance.displayDial(string.Empty);

		SoundManager.instance.enabled = true;


	}
}
