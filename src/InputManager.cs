/*
 * On each left mouse press while enabled, casts a ray from the main camera through the pointer and
 * collects the InteractiveElement of every hit, sorted by data z from highest to lowest. It calls
 * MouseDown on each clickable element in that order until one calls clickSuccess, which sets the
 * shared success flag; then the inventory gets click(true). If none succeeds, it plays "click"
 * when no item is in use and "wrong" when one is, and calls click(false).
 */
using UnityEngine;
using System.Collections.Generic;


public class InputManager : MonoBehaviour {

	public static InputManager instance;
	private bool success;
	/// <summary>
	/// Toggled through the static enable method, which needs instance to be set by Start first.
	/// </summary>
	private bool enabled = true;
	
	void Start() {
		if(instance == null)
		{	
			instance = this;
		}else{
			Destroy(gameObject);	
		}
	}
	
	public static void enable(bool state){
		instance.enabled = state;
	}

	void Update() {
		if(enabled && Input.GetMouseButtonDown(0)){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] hits = Physics.RaycastAll(ray);
			
			
			
			if (hits.Length!=0){
				
				
				// Reset before each click so a success from an earlier click cannot end this one.
				success = false;
				List<InteractiveElement> hitsList = new List<InteractiveElement>();
				
				
				//Insert Sort
				foreach(RaycastHit hit in hits) {
					
					InteractiveElement IE = hit.collider.gameObject.GetComponent<InteractiveElement>();
					
					if(hitsList.Count==0){
						hitsList.Add(IE);
					}else{
						int i = 0;
						// Walks past elements with a larger data z, so the list is ordered by
						// descending z.
						while (i<hitsList.Count && IE.data.position.z < hitsList[i].data.position.z){
							i++;
						}
						
						
						// Insertion order: z values 5, then 2, then 3 give [5, 3, 2]; an element
						// with equal z goes before the existing ones.
						hitsList.Insert(i,IE);
					}
				}
				
				foreach(InteractiveElement IE in hitsList ) {
					IETypeClickable h = IE.gameObject.GetComponent<IETypeClickable>();
					
					if(h!=null){
						h.MouseDown();
						if (success){
							
							InventoryManager.instance.click(true);
							return;
						}
					}
				}
				if(InventoryManager.instance.getUsedItemId() == 0){
					SoundManager.instance.playSound("click");
				}else{
					SoundManager.instance.playSound("wrong");
				}
				InventoryManager.instance.click(false);
			}
		}
	}
	
	public static void clickSuccess(){
		instance.success = true;
	}
}
