/*
 * Logs the primary display's system resolution and, when a second display exists, logs its
 * resolution and activates it at 1920x1200, 60 Hz.
 */
using UnityEngine;

public class ActivateDisplay : MonoBehaviour
{
    void Start()
    {
        Debug.Log(Display.displays[0].systemWidth + ", " + Display.displays[0].systemHeight);
        if (Display.displays.Length > 1)
            Debug.Log(Display.displays[1].systemWidth + ", " + Display.displays[1].systemHeight);

        if (Display.displays.Length > 1)
        {
            Display.displays[1].Activate(1920, 1200, 60);


        }
    }

    void Update()
    {

    }
}
