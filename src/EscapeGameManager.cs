/*
 * Keeps one persistent object that holds the selected chapter id, which other managers read when
 * loading and saving chapter data.
 */
using UnityEngine;
using UnityEngine.UI;

public class EscapeGameManager : MonoBehaviour {

	public static EscapeGameManager instance;

	public int idChapter;

	void Awake () {
		if(instance == null) {
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		} else {
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Deletes the selected chapter's saved keys plus the shared FirstTime key; instance must
	/// already be set.
	/// </summary>
	public static void cleanData() {
		ES2.Delete ("chapter" + instance.idChapter + "IE");
		ES2.Delete ("chapter" + instance.idChapter + "crystals");
		ES2.Delete ("chapter" + instance.idChapter + "letters");
		ES2.Delete ("chapter" + instance.idChapter + "inventory");
		ES2.Delete ("chapter" + instance.idChapter + "timer");
		ES2.Delete ("chapter" + instance.idChapter + "Venue");
		ES2.Delete ("FirstTime");
	}

	public static void SelectChapter(int id){
		instance.idChapter = id;
	}

}
