/*
 * An element that accepts items placed into it. Each picture, keyed by order, is an item id it can
 * show, and key 0 stands for empty. The first picture added loads its sprite fully transparent, so
 * the slot starts invisible. Each change tells the linked IETriggered element, keyed by arg1,
 * whether the shown item is the right one, and Init reports false first so the slot counts as
 * unsolved. clicked gives a value-1 item back before placing the new one, and resolve hides or
 * locks the element once the puzzle is solved.
 */
using System.Collections.Generic;
using UnityEngine;

public class IESwitchableItem : MonoBehaviour {

    private InteractiveElementData data;
    private Dictionary<int, SwitchableData> pictures;
    private int currentSprite;

    public int getCurrentSprite()
    {
        return currentSprite;
    }

	// Use this for initialization
	public void create (InteractiveElementData _data) {
        data = _data;
        pictures = new Dictionary<int, SwitchableData>();
        // -1 means nothing is shown until a start picture or a click sets it.
        currentSprite = -1;
	}
    
	public void addSwitchablePicture(SwitchableData _data)
    {
        if(pictures.Count == 0) {
			firstSprite(_data);
		}
        pictures.Add(_data.order, _data);
        if (_data.startPic)
            currentSprite = _data.order;
    }
	
	private void firstSprite(SwitchableData _data) {
		int reference = _data.reference;
		UnityEngine.SpriteRenderer spriteRenderer = gameObject.GetComponent<UnityEngine.SpriteRenderer>();
		spriteRenderer.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("2DAssets/SP/SP_" + reference);
		spriteRenderer.color = new UnityEngine.Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
	}
	
	public void Init () {
		GameManager.instance.interactiveElements[data.arg1].GetComponent<IETriggered>().keyValueChanged(data.id, false);
	}
	
	private void setOffset() {
		SwitchableData data = getFirst();
		UnityEngine.Sprite sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("2DAssets/SP/SP_"+data.id);
		UnityEngine.Vector3 localScale = transform.localPosition;
		localScale.x = localScale.x + (this.data.dimension.x/2);
		localScale.y = localScale.y - (this.data.dimension.y/2);
		transform.localPosition = localScale;
		gameObject.GetComponent<UnityEngine.BoxCollider>().size = this.data.dimension;
	}
	
	private SwitchableData getFirst() {
		foreach (SwitchableData val in pictures.Values) {
			return val;
		}

		return null;
	}
	
    private void changeSprite()
    {
		foreach(int id in pictures.Keys) {
			UnityEngine.Debug.Log("id " + id);
		}
		// Slot 0 is empty: the sprite keeps its image but goes transparent, and the link is told
		// false.
		if(currentSprite == 0) {
			UnityEngine.SpriteRenderer spriteRenderer = gameObject.GetComponent<UnityEngine.SpriteRenderer>();
			spriteRenderer.color = new UnityEngine.Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
			if(data.arg1 != 0)
			{
				GameManager.instance.interactiveElements[data.arg1].GetComponent<IETriggered>().keyValueChanged(data.id, false);
			}
		} else {
			int reference = pictures[currentSprite].reference;
			UnityEngine.SpriteRenderer spriteRenderer = gameObject.GetComponent<UnityEngine.SpriteRenderer>();
			spriteRenderer.color = new UnityEngine.Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1);
			spriteRenderer.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("2DAssets/SP/SP_" + reference);
			if(data.arg1 != 0)
			{
				GameManager.instance.interactiveElements[data.arg1].GetComponent<IETriggered>().keyValueChanged(data.id, pictures[currentSprite].rightValue);
			}
		}
    }

    public void clicked(int idItem)
    {
		UnityEngine.Debug.Log("id item" + idItem);
		// If the shown item has value 1, it goes back to the inventory and the slot counts as
		// empty before the swap, e.g. showing item 5 and clicking with item 7 gives 5 back, then
		// shows 7.
		if(currentSprite > 0 && pictures[currentSprite].value == 1) {
			GameManager.instance.giveItem(pictures[currentSprite].order);
			currentSprite = 0;
		}
		
		// An id with no picture leaves the slot as it is, or empty after a take-back; clicking
		// with no item (0) empties it.
		if (pictures.ContainsKey(idItem) || idItem == 0) {
			currentSprite = idItem;
		}
        changeSprite();
        if(!string.IsNullOrEmpty(data.sound))
        {
            SoundManager.instance.playSound(data.sound);
        }
        else
        {
            SoundManager.instance.playSound("click");
        }
    }
	
	public bool canUseItem(int id) {
		if(pictures.ContainsKey(id)) {
			return true;
		}
		return false;
	}

    public void resolve()
    {
        if (data.arg2 == 0)
        {
            gameObject.GetComponent<InteractiveElement>().changeState("HIDDEN");
        }
        else
        {
            gameObject.GetComponent<InteractiveElement>().changeState("LOCKED");
        }

    }
}
