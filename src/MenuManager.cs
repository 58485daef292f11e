using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Plays the title intro by moving a frame counter forward and revealing menu items at fixed
/// points, then fades the music in.
/// </summary>
public class MenuManager : MonoBehaviour {

    public GameObject gameTitle; //Title of the game
    public GameObject gen, create, panel, alpha; //UI elements
    public GameObject credits, credits1, credits2, quitButton; //Credits UI elements
    public GameObject localisation;

    public TMP_Text genText; //Colour changing
    public TMP_Text demoText; //Colour changing
    public TMP_Text createText; //Colour changing
    public TMP_Text langText; //Colour changing

    private Vector3 GTstartPos = new Vector3(0, 0, 0); //Starting position
    private Vector3 GTendPos= new Vector3(-9.4f, 6.755f, 0); //Ending Position
    private Vector3 GTendScale = new Vector3(0.5f, 0.5f, 1); //Ending scale

    /// <summary>
    /// Added to timer once per frame, not scaled by Time.deltaTime, so intro speed depends on frame
    /// rate; at 0.025 a step of 1.0 takes 40 frames.
    /// </summary>
    public float interval = 0.05f / 2; //Speed multiplier
    private float timer = 0; //Timer for fade, set to 0.

	// Use this for initialization
	void Start () 
    {
        // Everything starts hidden; Update reveals each item once timer passes its threshold.
        gen.SetActive(false);
        create.SetActive(false);
        alpha.SetActive(false);
        panel.SetActive(false);

        credits.SetActive(false);
        credits1.SetActive(false);
        credits2.SetActive(false);
        quitButton.SetActive(false);
        localisation.SetActive(false);

        // Starts silent and playing so Update can fade the volume up without a restart.
        GetComponent<AudioSource>().volume = 0;
        GetComponent<AudioSource>().Play();
    }

    private void Update()
    {
        //Lerps from pos0 to pos1, beginning at timer = .75 and ending at timer = 1.75.
        gameTitle.transform.position = Vector3.Lerp(GTstartPos, GTendPos, timer - .75f); 
        //Lerps scale
        gameTitle.transform.localScale = Vector3.Lerp(new Vector3(1.5f, 1.5f, 1), GTendScale, timer - .75f); 
        //Generate UI element
        if (timer - .75f >= 1)
        {
            gen.SetActive(true);
        }
        //Create UI element
        if (timer - .83f >= 1)
        {
            create.SetActive(true);
        } 
        //Alpha UI element
        if (timer - .9f >= 1)
        {
            alpha.SetActive(true);
        } 
        //Begin UI element
        if (timer - 1.05f >= 1)
        {
            panel.SetActive(true);
        } 
        //Credits UI element
        if (timer - 1.2f >= 1)
        {
            credits.SetActive(true);
        } 
        if (timer - 1.35f >= 1)
        {
            credits1.SetActive(true);
        } 
        if (timer - 1.5f >= 1)
        {
            credits2.SetActive(true);
        } 
        //Quit UI element
        if (timer - 1.65f >= 1)
        {
            quitButton.SetActive(true);
            localisation.SetActive(true);
        } 
        // Fade begins at timer 2.75 and adds 0.0025 per frame while under 0.75, so it ends near
        // 0.75 after about 300 frames.
        if (timer - 1.75f >= 1 && GetComponent<AudioSource>().volume < 0.75f)
        {
            if(GetComponent<AudioSource>().volume <= 0.8f)
                GetComponent<AudioSource>().volume += (0.005f / 2);
        }
            timer += interval;
    }

    //Colour changing functions
    public void OnMouseEnterText()
    {
        // Hover colour shared by all four texts; the exit handlers set them back to white.
        genText.color = new Color(.96862745f, .5803922f, .11372549f);
    }
    public void OnMouseEnterDemo()
    {
        demoText.color = new Color(.96862745f, .5803922f, .11372549f);
    }
    public void OnMouseEnterCreate()
    {
        createText.color = new Color(.96862745f, .5803922f, .11372549f);
    }
    public void OnMouseEnterLang()
    {
        langText.color = new Color(.96862745f, .5803922f, .11372549f);
    }

   public void OnMouseExitText()
    {
        genText.color = Color.white;
    }
    public void OnMouseExitDemo()
    {
        demoText.color = Color.white;
    }
    public void OnMouseExitCreate()
    {
        createText.color = Color.white;
    }
    public void OnMouseExitLang()
    {
        langText.color = Color.white;
    }
}
