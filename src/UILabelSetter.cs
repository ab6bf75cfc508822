using UnityEngine;

public class UILabelSetter : MonoBehaviour {

    private UILabel label;

    public string key;

    private void Awake ()
    {
        UpdateLabel ();
    }

    private void OnEnable ()
    {
        UpdateLabel ();
    }

    //should be called when language has been changed
    public void UpdateLabel ()
    {
        // The component is looked up again on every call rather than cached once, so a label added
        // after Awake is still found.
        label = GetComponent<UILabel> ();
        //check if the script is placed on a NGUI UILabel
        if (label != null && DataManager.GetInstance ().getLocalizationManager() != null) {
            label.text = DataManager.GetInstance ().getLocalizationManager ().GetText (key);
        } else {
            // This message also appears when the localization manager is null, not only when the
            // UILabel is missing.
            Debug.LogError("The script labelSetter should be placed on a NGUI UILabel");
        }
    }
}
