/*
 * Fires the triggers tied to an effect index. Each index holds a list of element triggers and a
 * list of venue-access changes, which create and addTrigger append. clicked runs every trigger
 * through GameManager and opens or closes each venue by whether its state is "UNLOCKED". It then
 * marks the effect used unless a trigger targets this element itself. The parameterless clicked
 * fires effect 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class IETriggerStuff : MonoBehaviour
{

    private InteractiveElementData data;
    private List<List<TriggerData>> triggers;
    private List<List<TriggerVenueData>> triggersVenue;

	// Use this for initialization
    public void create(InteractiveElementData _data)
    {
        data = _data;
        triggers = new List<List<TriggerData>>();
        triggersVenue = new List<List<TriggerVenueData>>();
        addTrigger(data);
    }

    public void addTrigger(InteractiveElementData _data)
    {
        if (_data.triggersList != null)
        {
            triggers.Add(_data.triggersList);
        }
        if (_data.triggerVenueList != null)
        {
            triggersVenue.Add(_data.triggerVenueList);
        }
    }

    public void clicked(int i)
    {
        List<TriggerData> list = getList(i);
        List<TriggerVenueData> listVenue = getListVenue(i);
        SoundManager.instance.playSound("goodCombination");

        bool usable = false;
        foreach (TriggerData d in list)
        {
			if(d.idTarget == data.id)
			{
				usable=true;
			}
            GameManager.instance.triggerSth(d);
        }

        foreach(TriggerVenueData d in listVenue)
        {
            UnityEngine.Debug.Log("TriggerVenue : " + d.state);
            // Any state other than "UNLOCKED" makes the venue inaccessible.
            GameManager.instance.ChangeVenueAccessibility(d.idTarget, d.state == "UNLOCKED");
        }
        // A self-targeting trigger keeps the effect reusable; IEItem checks the same list for the
        // same reason.
        if(!usable)
        {
            GetComponent<InteractiveElement>().used(i);
        }
    }

    private bool checkUsed(int id)
    {
        return GetComponent<InteractiveElement>().checkUsed(id);
    }

	public void clicked() { 
		clicked(0);
	}

    public List<TriggerData> getList(int idEffect)
    {
        return triggers[idEffect];
    }

    public List<TriggerVenueData> getListVenue(int idEffect)
    {
        return triggersVenue[idEffect];
    }
}
