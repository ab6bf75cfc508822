/*
 * Shows a large zoom of one item. init loads the item's zoom sprite and fades it in, close fades
 * it out, and hide then frees the sprite, deactivates the object and tells HUDManager the zoom is
 * done. The sprite's alpha serves as the state: init acts only from fully transparent and close
 * only from fully opaque.
 */
using UnityEngine;

public class HUDZoom : MonoBehaviour {
	public SpriteRenderer sprite;

	private BoxCollider collider;

	void Start () {
		sprite = gameObject.AddComponent<SpriteRenderer>();
		sprite.color = new Color(1,1,1,0);

		collider = gameObject.AddComponent<BoxCollider>();
		// The collider stays off until init shows the zoom.
		collider.enabled = false;
		collider.size = new Vector3(11,8,1);
	}

	/* initialize zoom with item sprite */
	public void init(ItemData data) {
		if (sprite.color.a == 0) {
			collider.enabled = true;
			gameObject.SetActive(true);
			sprite.sprite = Resources.Load<Sprite>("2DAssets/Item_Zoom/IZ_"+data.id);
			sprite.sortingOrder = 10;
			Unity2dTweenAlpha tween = gameObject.GetComponent<Unity2dTweenAlpha>();
			if (tween == null) {
				tween = gameObject.AddComponent<Unity2dTweenAlpha>();
			}
			tween.Play(1, 0,1);
		}
	}

	/* close/hide zoom */
	public bool close() {
		if (sprite.color.a == 1) {
			collider.enabled = false;
			Unity2dTweenAlpha tween = gameObject.GetComponent<Unity2dTweenAlpha>();
			if (tween == null) {
				tween = gameObject.AddComponent<Unity2dTweenAlpha>();
			}
			tween.targetOnFinish = gameObject;
			tween.callWhenFinished = "hide";
			tween.Play(1, 1,0);
			return true;
		}

		return false;
	}

	public void hide() {
		sprite.sprite = null;
		gameObject.SetActive(false);
		// The sprite reference is cleared first so the unused zoom texture can be unloaded.
		Resources.UnloadUnusedAssets();
		HUDManager.instance.zoomFadeDone();
	}
}
