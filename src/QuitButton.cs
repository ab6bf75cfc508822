/*
 * Exposes Quit, which asks the running application to close.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour {
	public void Quit() {
		Application.Quit ();
	}
}
