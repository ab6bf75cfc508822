/*
 * Component whose Awake is empty, so it adds no behavior.
 */
using UnityEngine;

public class LowDeviceDisabler : MonoBehaviour 
{    
    void Awake()
    {   
    }
}
