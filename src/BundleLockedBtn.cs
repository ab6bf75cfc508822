/*
 * Menu button for one chapter that shows either a locked or an available sprite. A click on a
 * locked button starts a purchase of idInApp, and a click on an unlocked one selects the chapter.
 * After a successful purchase a flag is saved under "Chapter<id>_IAP". Awake checks that key after
 * applying defaultUnlock, so a bought chapter stays unlocked on later launches.
 */
using UnityEngine;

public class BundleLockedBtn : MonoBehaviour {

	public int idChapter;
	public bool defaultUnlock;
    public string idInApp;
	public GameObject availableSprite;
	public GameObject lockedSprite;
	public MainMenuBundleManager menu;
	private bool locked;

	// Use this for initialization
	void Awake () {
		if(!defaultUnlock) {
			Lock();
		} else {
			locked = false;
		}
		if(ES2.Exists("Chapter"+idChapter+"_IAP")) {
			Unlock();
		}
	}

	public void Lock() {
		availableSprite.SetActive(false);
		lockedSprite.SetActive(true);
		locked = true;
	}

	public void Unlock() {
		availableSprite.SetActive(true);
		lockedSprite.SetActive(false);
		locked = false;
	}

	public void clicked() {
		if(locked) {
            Debug.Log("InApp" + idChapter);
            MainMenuBundleManager.instance.BuyIAP(idInApp);
		} else {
			EscapeGameManager.SelectChapter(idChapter);
			menu.ChapterSelected();
		}
	}

    public void transactionSuccess(string productID)
    {
        ES2.Save(true, "Chapter" + idChapter + "_IAP");
        Unlock();
    }
}
