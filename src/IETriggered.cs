/*
 * The lock of a puzzle, which opens when the linked switchables report the right states. The bool
 * overload needs every reported state to be true; the int overload needs every value non-zero and
 * the values to sum to arg1. Reports are stored by the reporting element's id, so a repeat report
 * overwrites the last one, and only elements that have reported count. On success it plays a sound
 * and sets the state to UNLOCKED. It then sends clicked(0) to its own components, clears the
 * selected item and sends resolve to every reporting element.
 */
using System.Collections.Generic;
using UnityEngine;

public class IETriggered : MonoBehaviour {

    private InteractiveElementData data;
    private Dictionary<int, bool> keys;
    private Dictionary<int, int> values;
    private bool allRight;

    // Use this for initialization
    public void create(InteractiveElementData _data)
    {
        data = _data;
        keys = new Dictionary<int, bool>();
        values = new Dictionary<int, int>();
        allRight = false;
    }

    public void keyValueChanged(int idSwitchable, int value)
    {
        allRight = true;
        if(values.ContainsKey(idSwitchable))
        {
            values[idSwitchable] = value;
        }
        else
        {
            values.Add(idSwitchable, value);
        }
        // e.g. an arg1 of 6 with values 1, 2 and 3 unlocks; values 6 and 0 do not, since a zero
        // counts as unset.
        int sum = 0;
        foreach (int b in values.Values)
        {
            if (b == 0)
            {
                allRight = false;
            }
            sum = sum + b;
        }
        if(allRight && sum==data.arg1)
        {
            SoundManager.instance.playSound("goodCombination");
            GetComponent<InteractiveElement>().changeState("UNLOCKED");
            gameObject.SendMessage("clicked", 0, UnityEngine.SendMessageOptions.DontRequireReceiver);
            InventoryManager.instance.unSelectItem();
            foreach(int a in values.Keys)
            {
                GameManager.instance.interactiveElements[a].gameObject.SendMessage("resolve", UnityEngine.SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void keyValueChanged(int idSwitchable, bool state)
    {
        allRight=true;
        if(keys.ContainsKey(idSwitchable))
        {
            keys[idSwitchable] = state;
        }
        else
        {
            keys.Add(idSwitchable, state);
        }
        foreach(bool b in keys.Values)
        {
            if(!b)
            {
                allRight=false;
            }
        }
        if(allRight)
        {
            SoundManager.instance.playSound("goodCombination");
            GetComponent<InteractiveElement>().changeState("UNLOCKED");
            gameObject.SendMessage("clicked",0, UnityEngine.SendMessageOptions.DontRequireReceiver);
            InventoryManager.instance.unSelectItem();
            foreach (int a in keys.Keys)
            {
                GameManager.instance.interactiveElements[a].gameObject.SendMessage("resolve", UnityEngine.SendMessageOptions.DontRequireReceiver);
            }
        }

    }
}
