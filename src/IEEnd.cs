/*
 * On click, calls GameManager.finish with no other checks.
 */
using UnityEngine;

public class IEEnd : MonoBehaviour {
    public void clicked() {
        GameManager.instance.finish();
    }
}
