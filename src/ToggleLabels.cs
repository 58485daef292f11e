/*
 * Makes a UI button toggle a label object: Start registers changeLabelState as the button's click
 * listener, and each click hides the object if it is active in the hierarchy, otherwise shows it.
 */
using UnityEngine;
using UnityEngine.Events;

public class ToggleLabels : MonoBehaviour {

    public UnityEngine.UI.Button labelButton;
    public GameObject labelRenderer;
    // Use this for initialization
    void Start () {
       
        UnityEngine.UI.Button btn = labelButton.GetComponent<UnityEngine.UI.Button>();



        btn.onClick.AddListener(changeLabelState);

    }
	
	void changeLabelState()
    {
        if(labelRenderer.gameObject.activeInHierarchy)
            labelRenderer.gameObject.SetActive(false);
        else
            labelRenderer.gameObject.SetActive(true);
    }
	// Update is called once per frame
	void Update () {
	
	}
}
