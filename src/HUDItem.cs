/*
 * Shows one inventory slot. setData fills the slot with an item's sprite, enables its collider and
 * resets the count to one, and disable empties it back to a placeholder. The count lives in qty
 * and is mirrored to qtyLabel. Clicks and drops both go through clicked, which zooms zoomable
 * items and passes the rest to the inventory manager for selection.
 */
using UnityEngine;

public class HUDItem : MonoBehaviour {
	public ItemData data;
	public int id;

	public UILabel qtyLabel;
	private int qty;

	private bool disabled = true;

	public void setQty(int _qty) {
		qty = _qty;
		updateQty();
	}

	public void changeQty(bool inc) {
		if (inc) {
			qty++;
			// Incrementing stops at 999. Decrementing has no lower bound, so qty can drop to zero
			// or below, which shows as an empty label.
			if (qty > 999) {
				qty = 999;
			}
		} else {
			qty--;
		}
		updateQty();
	}

	private void updateQty() {
		
		// For example, qty 1 shows nothing, 5 shows "x5", and a value above 999 set through setQty
		// shows "x999".
		if (qty > 1) {
			if (qty > 999) {
				qtyLabel.text = "x999";
			} else {
				qtyLabel.text = "x"+qty;
			}
		} else {
			qtyLabel.text = string.Empty;
		}
	}

	public void setData(ItemData _data, int _id) {
		data = _data;
		id = _id;

		UISprite spr = GetComponent<UISprite>();
		// With null data, the sprite, disabled flag and collider stay as they were, but qty is
		// still reset to 1.
		if (_data) {
			spr.spriteName = "Item_"+data.id;
			disabled = false;
			collider.enabled = true;
		}
		qty = 1;
		updateQty();

		if (data != null && data.hasHelp) {
			HUDManager.instance.displayDial(DataManager.GetInstance().getLocalizationManager().GetDBText("item", "dialog_help", data.id));
		}
	}

	public int getQty() {
		return qty;
	}

	public void disable() {
		UISprite spr = GetComponent<UISprite>();
		spr.spriteName = "[TEX]-[ICO]-EmptyBox";
		disabled = true;
		qtyLabel.text = string.Empty;
		collider.enabled = false;
		data = null;
	}

	public void fade(bool state) {
		TweenAlpha tween = GetComponent<TweenAlpha>();
		tween.from = state ? 1 : 0;
		tween.to = state ? 0 : 1;
		tween.Sample(0,true);
		tween.ResetToBeginning();
		tween.PlayForward();



	}

	public void clicked() {

		// display help/talk popup if there is dialog
		if (data.hasHelp && !data.isZoomable && !InventoryManager.instance.checkSelection(data.id)) {
			HUDManager.instance.displayDial(DataManager.GetInstance().getLocalizationManager().GetDBText("item", "dialog_help", data.id));
		}
		// Only an enabled slot acts. Zoomable items open the zoom view instead of being selected.
		if (!disabled) {
			if (data.isZoomable) {
				HUDManager.instance.zoomItem(data);
			} else {
				InventoryManager.instance.selectItem(gameObject, data.id);
			}
		}
	}

	public void Dropped()
    {
		clicked();
	}
}
