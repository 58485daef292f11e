/*
 * Shows the controls panel at start only if the user's Documents folder has no "Space Stations"
 * subfolder, and hides it once three seconds of frame time have passed.
 */
using System.IO;
using UnityEngine;

public class MouseControls : MonoBehaviour
{
    public GameObject controls;
    private float timer;

	// Use this for initialization
	void Start ()
    {
        if (Directory.Exists(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Space Stations/"))
        {
            controls.SetActive(false);
        }
        else
        {
            controls.SetActive(true);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        timer += Time.deltaTime;
        if (timer >= 3)
        {
            controls.SetActive(false);
        }

	}
}
