/*
 * Gives inventory items when its interactive element is activated. Each effect index owns a list
 * of item ids, and create and addEffect append these lists in call order, so index 0 is the
 * creating data's list and later calls add 1, 2 and so on. On click, the effect is marked used
 * before its items are given.
 */
using System.Collections.Generic;
using UnityEngine;

public class IEItem : MonoBehaviour {

    private InteractiveElementData data;
    private List<List<GivenItemData>> items;
	// Use this for initialization
    public void create(InteractiveElementData _data)
    {
        data = _data;
        items = new List<List<GivenItemData>>();
        addEffect(data);
    }

    public void addEffect(InteractiveElementData _data)
    {
        items.Add(_data.itemList);
    }

	public void clicked(int idEffect) {
        List<GivenItemData> list = getList(idEffect);
        if (data.neededItem[idEffect] != 0)
        {
            SoundManager.instance.playSound("goodCombination");
        }
        // An IETriggerStuff on the same object with a trigger aimed at this element's own id stops
        // the effect from being marked used, so it can fire again.
        if(!checkEffects(idEffect))
            GetComponent<InteractiveElement>().used(idEffect);
        foreach (GivenItemData item in list)
        {
            GameManager.instance.giveItem(item.idGiventItem);
        }
    }

    private bool checkEffects(int idEffect)
    {
        IETriggerStuff trigger = GetComponent<IETriggerStuff>();
        if(trigger != null)
        {
            List<TriggerData> list = trigger.getList(idEffect);
            foreach(TriggerData t in list)
            {
                if(t.idTarget==data.id)
                {
                    return true;
                }
            }
        }
        return false;
    }


    public List<GivenItemData> getList(int idEffect)
    {
        return items[idEffect];
    }
    
}
