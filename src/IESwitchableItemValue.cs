/*
 * Item slot that reports numeric values. Each placed item's value goes to the linked IETriggered
 * element keyed by arg1, which unlocks when all reported values are non-zero and sum to its
 * target. An optional original sprite is shown when the slot is empty; it is set through
 * setOriginalSprite before pictures are added. Without one, the first picture's sprite is loaded
 * transparent instead. Init reports 0 for this element, so the puzzle starts unsolved.
 */
using System.Collections.Generic;
using UnityEngine;

public class IESwitchableItemValue : MonoBehaviour {

    private InteractiveElementData data;
    private Dictionary<int, SwitchableData> pictures;
    private int currentSprite;
    /// <summary>
    /// Sprite to show when empty; null makes the empty state transparent instead.
    /// </summary>
    private UnityEngine.Sprite originalSprite;

    public int getCurrentSprite()
    {
        return currentSprite;
    }

	// Use this for initialization
	public void create (InteractiveElementData _data) {
        data = _data;
        pictures = new Dictionary<int, SwitchableData>();
        currentSprite = -1;
	}

    public void setOriginalSprite(UnityEngine.Sprite sp)
    {
        originalSprite = sp;
    }
    
	public void addSwitchablePicture(SwitchableData _data)
    {
        // With an original sprite already set, the object keeps its own empty-state art rather
        // than the first picture's.
        if(pictures.Count == 0 && originalSprite == null) {
			firstSprite(_data);
		}
        pictures.Add(_data.order, _data);
        if (_data.startPic)
            currentSprite = _data.order;
    }
	
	private void firstSprite(SwitchableData _data) {
		int reference = _data.reference;
		UnityEngine.SpriteRenderer spriteRenderer = gameObject.GetComponent<UnityEngine.SpriteRenderer>();
		spriteRenderer.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("2DAssets/SP/SP_"+reference);
		spriteRenderer.color = new UnityEngine.Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
	}
	
	public void Init () {
	    if(pictures.Count > 0)
        {
            gameObject.GetComponent<UnityEngine.BoxCollider>().size = gameObject.GetComponent<UnityEngine.SpriteRenderer>().sprite.bounds.size;
            GameManager.instance.interactiveElements[data.arg1].GetComponent<IETriggered>().keyValueChanged(data.id, 0);
        }
		GameManager.instance.interactiveElements[data.arg1].GetComponent<IETriggered>().keyValueChanged(data.id, 0);
	}
	
    private void changeSprite()
    {
		// Any key not in pictures, including 0 after a give-back, counts as empty: the original
		// sprite comes back or the image goes transparent, and the linked element is not notified
		// in this branch.
		if(pictures.ContainsKey(currentSprite)) {
	        int reference = pictures[currentSprite].reference;
	        UnityEngine.SpriteRenderer spriteRenderer = gameObject.GetComponent<UnityEngine.SpriteRenderer>();
	        spriteRenderer.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("2DAssets/SP/SP_" + reference);
	        spriteRenderer.color = new UnityEngine.Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1);
	        if(data.arg1 != 0)
	        {
	            GameManager.instance.interactiveElements[data.arg1].GetComponent<IETriggered>().keyValueChanged(data.id, pictures[currentSprite].value);
	        }
		} else {
			UnityEngine.SpriteRenderer spriteRenderer = gameObject.GetComponent<UnityEngine.SpriteRenderer>();
			if(originalSprite != null)
			{
				spriteRenderer.sprite = originalSprite;
			}
			else
			{
				spriteRenderer.color = new UnityEngine.Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
			}
		}
		
    }

    public void clicked(int idItem)
    {
        // A known item replaces whatever is shown, and no item is given back.
        if(pictures.ContainsKey(idItem))
        {
            currentSprite = idItem;
        }
        else if(idItem == 0 && pictures.ContainsKey(currentSprite) && pictures[currentSprite].rightValue)
        {
            //si pas l'objet normal, on ferme l'objet, mais on valide le jeu
            GameManager.instance.giveItem(pictures[currentSprite].order);
            // Clicking with no item while a right-valued item is shown gives that item back and
            // empties the slot, e.g. showing item 4 with rightValue and clicking empty-handed
            // gives 4 and sets 0.
            currentSprite = 0;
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
