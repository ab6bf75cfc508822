/*
 * Handles a chapter menu's fades and its in-app purchases of single chapters and a bundle.
 * Purchases and restores go to InAppManager with this object as the receiver. transactionSuccess
 * routes a product id to the chapter button it unlocks, or to every button for the bundle. The
 * bundle button is hidden, on Awake and after each transaction, once the bundle flag is saved or
 * all three chapter flags exist.
 */
using UnityEngine;

public class MainMenuBundleManager : MonoBehaviour
{
	public static MainMenuBundleManager instance;
	public GameObject blackFadeIn;
	public GameObject blackFade;
	public SoundFade sound;
	public BundleLockedBtn[] chapterBtns;
	public GameObject bundleBtn;

	void Awake()
	{
		if (instance == null)
			instance = this;
		else
			Destroy(gameObject);

		// The bundle offer is hidden once the bundle was bought or chapters 2, 3 and 4 are each
		// owned.
		if (ES2.Exists ("ChapterBundle_IAP") || (ES2.Exists ("Chapter2_IAP") && ES2.Exists ("Chapter3_IAP") && ES2.Exists ("Chapter4_IAP"))) {
			bundleBtn.SetActive(false);
		}
	}

	#region Chapter Start
	public void ChapterSelected()
	{
		blackFade.SetActive(true);
		sound.enabled = true;
		// Fades the menu's audio source out while the venue-change sound plays; SoundFade reads
		// duration every frame, so setting it afterwards still gives a one-second fade.
		sound.desactivate();
		sound.duration = 1;
		SoundManager.instance.playSound("venueChange");
	}

	public void blackFadeIndone()
	{
		Destroy(blackFadeIn);
	}

	public void NewGame()
	{
		Application.LoadLevel("ChapterMenu");
	}
	#endregion

	#region IAP
	public void BuyIAP(string identifier)
	{
		InAppManager.instance.purchaseProduct(identifier, this.gameObject);
	}
	
	public void BuyBundle()
	{
		BuyIAP("com.melvedor.escapethepastbundle.buychapt234");
	}
	
	public void Restore()
	{
		InAppManager.instance.restoreInAppPurchases (this.gameObject);
	}

	public void transactionSuccess(string identifier)
	{
		switch(identifier)
		{
		// The bundle saves its own flag, then passes each chapter button its own product id, so
		// each button unlocks as if it had been bought alone.
		case "com.melvedor.escapethepastbundle.buychapt234":
			ES2.Save(true,"ChapterBundle_IAP");
			foreach(BundleLockedBtn btn in chapterBtns)
			{
				btn.transactionSuccess(btn.idInApp);
			}
			break;
			
		// Single chapters map to fixed indices in chapterBtns: chapter 2 to 0, 3 to 1 and 4 to 2.
		case "com.melvedor.escapethepastbundle.buychapt2":
			chapterBtns[0].transactionSuccess(identifier);
			break;
			
		case "com.melvedor.escapethepastbundle.buychapt3":
			chapterBtns[1].transactionSuccess(identifier);
			break;
			
		case "com.melvedor.escapethepastbundle.buychapt4":
			chapterBtns[2].transactionSuccess(identifier);
			break;
			
		// Unknown ids change no button, but the bundle check below still runs.
		default:
			break;
		}

		if(ES2.Exists ("ChapterBundle_IAP") || (ES2.Exists ("Chapter2_IAP") && ES2.Exists ("Chapter3_IAP") && ES2.Exists ("Chapter4_IAP"))) {
			bundleBtn.SetActive(false);
		}
	}
	#endregion
}
