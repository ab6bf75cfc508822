/*
 * Same ring of positions as a switchable picture, but each position is a z rotation in degrees
 * taken from the picture's reference. A 0.3 second ease-in-out TweenRotation moves between
 * positions. The tween is added in create, so create must run before addSwitchablePicture, which
 * snaps straight to the start angle. The linked IETriggered element, keyed by arg1, hears whether
 * the new position is right only when the tween finishes, through the spriteChanged callback, not
 * at click time. clicked and clickedReverse step with wraparound, and AssumingControl disables the
 * collider for a remote controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class IESwitchableRotation : MonoBehaviour {

    private InteractiveElementData data;
    /// <summary>
    /// Keyed by order; stepping and the random start use keys 0 to Count-1, so orders must be
    /// contiguous from 0.
    /// </summary>
    private Dictionary<int, SwitchableData> angles;
    private int currentSprite;
    private TweenRotation tween;
	// Use this for initialization
	public void create (InteractiveElementData _data) {
        data = _data;
        angles = new Dictionary<int, SwitchableData>();
        currentSprite = -1;
        tween = gameObject.AddComponent<TweenRotation>();
        tween.from = transform.localEulerAngles;
        tween.to = transform.localEulerAngles;
        tween.duration = 0.3f;
        tween.AddOnFinished(new EventDelegate(this,"spriteChanged"));
        tween.animationCurve = UnityEngine.AnimationCurve.EaseInOut(0,0,1, 1);
	}
	
	public void addSwitchablePicture(SwitchableData _data)
    {
        angles.Add(_data.order, _data);
        if(_data.startPic)
        {
            currentSprite = _data.order;
            UnityEngine.Vector3 rot = transform.localEulerAngles;
            rot.z = _data.reference;
            transform.localEulerAngles = rot;
            tween.to = rot;
        }
    }
	
	public void Init () {
        UnityEngine.Debug.Log("init sw");
	    if(angles.Count > 0)
        {
            if(currentSprite==-1)
            {
                // Random start as in the picture version: a right pick advances one step, e.g.
                // with 3 angles a right pick at 2 wraps to 0.
                currentSprite = UnityEngine.Random.Range(0, angles.Count);
                if(angles[currentSprite].rightValue)
                {
                    if (currentSprite != angles.Count - 1)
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
        UnityEngine.Debug.Log ("check");
        int val = angles[currentSprite].reference;
        UnityEngine.Vector3 rot = transform.localEulerAngles;
        // The tween starts from the current angle, so a click mid-tween starts from wherever the
        // rotation is; Sample(0) applies that start before playing again.
        tween.from = rot;
        rot.z = val;
        tween.to = rot;
        tween.Sample(0,true);
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    private void spriteChanged()
    {
        // An arg1 of 0 means no linked element, so nothing is reported.
        if (data.arg1 != 0)
        {
            GameManager.instance.interactiveElements[data.arg1].GetComponent<IETriggered>().keyValueChanged(data.id, angles[currentSprite].rightValue);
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
        // The last index wraps to 0; clickedReverse mirrors this, going from 0 to Count-1.
        if (currentSprite == angles.Count-1)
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
            currentSprite = angles.Count - 1;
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
