/*
 * Routes a press on an interactive element, but only while the static clickAllowed flag is on and
 * the element is UNLOCKED. An empty hand fires effect 0 if the element needs no item. A matching
 * held item fires its effect and is removed from the inventory. Any other case, including a locked
 * element, asks for a FAIL dialogue. Because the flag is static, it gates all elements at once.
 */
using UnityEngine;

public class IETypeClickable : MonoBehaviour
{

    private InteractiveElement IE;
	public static bool clickAllowed = true;

	public static void setClickPermission(bool state) {
		clickAllowed = state;
	}
    void Start()
    {
        IE = GetComponent<InteractiveElement>();
    }

    public void MouseDown()
    {
		if(clickAllowed) {
			if (IE.state == IEStates.UNLOCKED)
			{
				int currentUsedItem = InventoryManager.instance.getUsedItemId();

				if (IE.checkNeededItem(0) && currentUsedItem == 0)
				{
					gameObject.SendMessage("clicked", 0, UnityEngine.SendMessageOptions.DontRequireReceiver);
					InputManager.clickSuccess();
				}

				//si il y a un objet, on cherche l'effet et on le déclenche
				else if (IE.checkNeededItem(currentUsedItem))
				{
					int id = IE.getIdEffect(currentUsedItem); //on chope le bon indice de l'effet correspondant à l'item utilisé
					// The held item is read before clicked runs, then removed.
					UnityEngine.GameObject item = InventoryManager.instance.getUsedItem();
					gameObject.SendMessage("clicked", id, UnityEngine.SendMessageOptions.DontRequireReceiver);
					InventoryManager.instance.removeItem(item);
					InputManager.clickSuccess();
				}
				else
				{
					gameObject.SendMessage("displayDial", "FAIL", UnityEngine.SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				gameObject.SendMessage("displayDial", "FAIL", UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
		}
    }
}
