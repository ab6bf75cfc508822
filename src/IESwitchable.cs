/*
 * Cycles an interactive element through a ring of sprites, one per order key, and tells a linked
 * IETriggered element, keyed by arg1, whether the shown sprite is the right one. create must run
 * before addSwitchablePicture fills the dictionary. Init then picks the start sprite, loads it and
 * sizes the collider to it. clicked and clickedReverse step forward or back with wraparound,
 * either directly or through an IESwitchableControler, which can also disable this element's
 * collider. resolve hides or locks the element once the linked puzzle is solved.
 */
using System.Collections.Generic;
using UnityEngine;

public class IESwitchable : MonoBehaviour {

    private InteractiveElementData data;
    /// <summary>
    /// Keyed by SwitchableData.order; stepping and the random start index keys 0 to Count-1, so
    /// orders must run from 0 without gaps, and a duplicate order throws on Add.
    /// </summary>
    private Dictionary<int, SwitchableData> pictures;
    private int currentSprite;
	// Use this for initialization
	public void create (InteractiveElementData _data) {
        data = _data;
        pictures = new Dictionary<int, SwitchableData>();
        // -1 means no start picture was flagged; Init replaces it with a random one.
        currentSprite = -1;
	}
	
	public void addSwitchablePicture(SwitchableData _data)
    {
        pictures.Add(_data.order, _data);
        if (_data.startPic)
            currentSprite = _data.order;
    }
	
	public void Init () {
	    if(pictures.Count > 0)
        {
            if(currentSprite==-1)
            {
                // Random.Range with ints excludes the max, so this picks 0 to Count-1; if that
                // pick is a right value it moves one step on, e.g. with 4 pictures a right pick of
                // 3 wraps to 0, avoiding a start on that right sprite.
                currentSprite = UnityEngine.Random.Range(0, pictures.Count);
                if(pictures[currentSprite].rightValue)
                {
                    if (currentSprite != pictures.Count - 1)
                    {
                        currentSprite++;
                    }
                    else
                    {
                        currentSprite=0;
                    }
                }
            }
            changeSprite();
            gameObject.GetComponent<UnityEngine.BoxCollider>().size = gameObject.GetComponent<UnityEngine.SpriteRenderer>().sprite.bounds.size;

        }
	}

    private void changeSprite()
    {
        int reference = pictures[currentSprite].reference;
        gameObject.GetComponent<UnityEngine.SpriteRenderer>().sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("2DAssets/SP/SP_" + reference);
        if(data.arg1 != 0)
        {
            GameManager.instance.interactiveElements[data.arg1].GetComponent<IETriggered>().keyValueChanged(data.id, pictures[currentSprite].rightValue);
        }
    }

    private void setOffset()
    {
        UnityEngine.Bounds bounds = gameObject.GetComponent<UnityEngine.SpriteRenderer>().sprite.bounds;
        UnityEngine.Vector3 localScale = transform.localPosition;
        localScale.x = localScale.x + (bounds.size.x/2);
        localScale.y = localScale.y - (bounds.size.y/2);
        transform.localPosition = localScale;
    }

    public void clicked()
    {
        if (currentSprite == pictures.Count-1)
        {
            currentSprite = 0;
        }
        else
        {
            currentSprite++;
            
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

    public void clickedReverse()
    {
        UnityEngine.Debug.Log("reverse Trigger");
        if (currentSprite == 0)
        {
            currentSprite = pictures.Count - 1;
        }
        else
        {
            currentSprite--;

        }
        changeSprite();
        if (!string.IsNullOrEmpty(data.sound))
        {
            SoundManager.instance.playSound(data.sound);
        }
        else
        {
            SoundManager.instance.playSound("click");
        }
    }

    public void AssumingControl()
    {
        collider.enabled = false;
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
