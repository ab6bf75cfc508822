/*
 * Scales width by aspect ratio times 0.75; 1920×1080 gives about 1.33.
 */
using UnityEngine;

public class Stretch : MonoBehaviour {
	
	public void Init () {
		transform.localScale = new Vector3 (Screen.width/(Screen.height*1f)*0.75f, 1, 1) ;
	}
}
