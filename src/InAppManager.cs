using UnityEngine;

/// <summary>
/// Holds the product id list and the purchase entry points that the menu calls.
/// </summary>
public class InAppManager : MonoBehaviour {

	//AMAZON
	public string androidPublicKey;
	
	//APPLE
	private bool canMakePayments = true;
	public string[] iosProductIds = new string[]{"com.melvedor.escapethepastbundle.buychapt234","com.melvedor.escapethepastbundle.buychapt2","com.melvedor.escapethepastbundle.buychapt3","com.melvedor.escapethepastbundle.buychapt4"};

	public static InAppManager instance=null;				
	// Use this for initialization
	void Start () 
	{
		// Only the first instance survives. Later ones destroy their object and never run Init.
		if(instance != null)
		{	
			Destroy(this.gameObject);	
			return;
		}else{
			
			instance = this;
			Init ();
		}
	}
	
	private void Init(){
		canMakePayments = Billing.Store.CanMakePayments();
	}

	
	//------------------ IN APP PURCHASE
	//CALLED FROM MENU SCRIPTS
	public void purchaseProduct(string identifier, GameObject callback){
		if(canMakePayments && Billing.Store.Purchase(identifier)){
			callback.SendMessage("transactionSuccess", identifier);
		}
	}

	
	//CALLED FROM MENU
	public void restoreInAppPurchases(GameObject callback){
		Init(); //RESET, usefull if user buy from website
		foreach(string identifier in Billing.Store.Restore()){
			callback.SendMessage("transactionSuccess", identifier);
		}
	}
	
}
