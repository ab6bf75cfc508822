/*
 * Plays the element's configured sound on click, but only for a non-zero effect index and only
 * when the data named a sound; clicked(0) stays silent.
 */
using UnityEngine;

public class IESound : MonoBehaviour {
    private InteractiveElementData data;
    private string idSound = string.Empty;
    // Use this for initialization
    public void create(InteractiveElementData _data)
    {
        data = _data;
        if(data.sound != string.Empty)
        {
            idSound = data.sound;
        }
    }

    public void clicked(int i)
    {
        if(idSound != string.Empty && i!=0)
        {
            SoundManager.instance.playSound(idSound);
        }
    }
}
