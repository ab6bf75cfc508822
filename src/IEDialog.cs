using System.Collections;
using UnityEngine;

public class IEDialog : MonoBehaviour
{
    private InteractiveElementData data;
    private ArrayList dialogState;//si il y a des IOS, on enregistre dans un array si le dialogue a déjà été dit ou non pour le prochain passage

    public void create(InteractiveElementData _data)
    {
        data = _data;

        // Entry i mirrors dialogList[i]. It stays true while a one-shot dialog can still play; for
        // other dialogs the flag never matters.
        dialogState = new ArrayList();
        for (int i = 0; i < data.dialogList.Count; i++) {
            DialogData dataDial = data.dialogList[i];
            dialogState.Add(dataDial.isOneShot);
        }
    }

    /// <summary>
    /// type picks the pool. FAIL gives repeatable dialogs, ONCE gives unused one-shots, and
    /// TRIGGERED gives isTriggered ones. SUCCESS and unknown types show nothing.
    /// </summary>
    public void displayDial(string type)
    {
        ArrayList poss = new ArrayList();
        switch (type)
        {
            case "FAIL"://si il est cliqué, ou si l'item n'est pas le bon, ou lorsque l'objet est vérouillé
                for (int i = 0; i < data.dialogList.Count; i++)
                {
                    DialogData dataDial = data.dialogList[i];
                    if (!dataDial.isOneShot)
                    {
                        poss.Add(dataDial);
                    }
                }

                break;
            case "ONCE":
                for (int i = 0; i < data.dialogList.Count; i++)
                {
                    DialogData dataDial = data.dialogList[i];
                    bool oneShotPossible = (bool)dialogState[i];
                    if (dataDial.isOneShot && oneShotPossible)
                        poss.Add(dataDial);
                }
                break;
            case "SUCCESS":

                break;
            case "TRIGGERED":
                for (int i = 0; i < data.dialogList.Count; i++)
                {
                    DialogData dataDial = data.dialogList[i];
                    if (dataDial.isTriggered)
                        poss.Add(dataDial);
                }
                break;
        }
        if (poss.Count > 0)
        {
            int rand = UnityEngine.Random.Range(0, poss.Count);//On tire un dialogue aux hasard parmi les possibles
            DialogData dataDial = (DialogData)poss[rand];
            if (dataDial.isOneShot)//Si c'est un dialogue d'objet, il n'est plus possible de le retirer au prochain affichage
            {
                // IndexOf maps the pick back to its slot. Only the first matching entry is cleared
                // if the same DialogData appears twice.
                dialogState[data.dialogList.IndexOf(dataDial)] = false;
            }
            HUDManager.instance.displayDial(DataManager.GetInstance().getLocalizationManager().GetDBText("dialog", "text", dataDial.id));
        }
    }

}
