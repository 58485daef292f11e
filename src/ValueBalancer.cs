/*
 * Runs every frame to share the station's room budget between room-type sliders and to decide when
 * the map must be rebuilt, refilled or only redrawn. Each pass reads the stored station from
 * PlayerPrefs to get the budget, splits it between sliders holding fixed counts and sliders
 * holding weights, and rewrites their labels and ranges. It then compares the controls with
 * snapshots taken at the end of the previous pass. Shape and seed changes regenerate the map at
 * once, count or group changes queue a room fill, and display dropdowns only redraw. A queued fill
 * runs one pass later, and its redraw runs one pass after that, through the genRoom, goGenRoom and
 * goRenderRoom flags.
 */
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ValueBalancer : MonoBehaviour
{
    /// <summary>
    /// JSON layout stored under the SpaceStation and MapGen keys; roomsTiles holds width * height
    /// tile codes, and each code equal to RoomGen.room.None is left out of the room budget.
    /// </summary>
    [System.Serializable]
    public class SaveFile
    {
        public int width;
        public int height;
        public int numberOfEdgeTiles;
        public int maxCorridors;
        public Random.State state;

        public int[] roomsTiles;
        public List<int> freeRow = new List<int>();
        public List<int> freeCol = new List<int>();

        public int[] connections;
        public int[] rotations;
    }

    /// <summary>
    /// Overwritten on every read of stored JSON; getMaxRooms and manageCamera both replace it, so
    /// it holds whatever the last of them loaded.
    /// </summary>
    private SaveFile savefile = new SaveFile();
    public AudioClip background;
    public AudioClip click;
    public GameObject audioObject;
    public TMP_Dropdown tileSet;
    public TMP_Dropdown gridSet;
    public TMP_Dropdown fow;
    public TMP_Dropdown coords;
    public TMP_Dropdown coordPos;
    public TMP_InputField randomSeed;
    public Button generate;
    public Camera mainCam;
    public Toggle isEnglish;

    /// <summary>
    /// balanceSlider, sliderNumbers, sliderWeights and toggleNumberWeight are read with one shared
    /// index, so entry i of each belongs to the same room type and the arrays need equal lengths.
    /// </summary>
    [Header("Sliders")]
    public Slider[] balanceSlider;

    /// <summary>
    /// Room count per slider; for a weighted slider it shows the floored share, plus one while
    /// leftover rooms remain.
    /// </summary>
    public TMP_Text[] sliderNumbers;
    /// <summary>
    /// Weight per slider; a fixed-count slider shows a "#"-prefixed preview of the weight it would
    /// get, which is parsed back when it switches to weighted.
    /// </summary>
    public TMP_Text[] sliderWeights;
    /// <summary>
    /// On means the paired slider is a weight from 0 to 10; off means it is a fixed room count.
    /// </summary>
    public Toggle[] toggleNumberWeight;
    /// <summary>
    /// Only watched for changes; flipping any of them queues a room fill.
    /// </summary>
    public Toggle[] toggleGroupCheck;
    /// <summary>
    /// Any change in these labels, or in the station type caption, regenerates the map immediately.
    /// </summary>
    public TMP_Text[] physicalControls;

    [Header("Special Case Sliders")]
    public Slider landingPad;
    public TMP_Text lpNumbers;
    public TMP_Text lpWeights;
    public Toggle lpToggleNumberWeight;
    public TMP_Dropdown stationType;
    /// <summary>
    /// Status line showing the room budget and whether a typed seed has locked the generate button.
    /// </summary>
    public TMP_Text Path;

    /// <summary>
    /// Number of grid tiles whose code is not None, recomputed every pass.
    /// </summary>
    private int maxRooms;
    /// <summary>
    /// Sum of the floored shares of all weighted sliders; its gap to the free rooms becomes
    /// extraWeightRooms.
    /// </summary>
    private int allWeightedRooms;
    /// <summary>
    /// Sum of all fixed-count slider values this pass.
    /// </summary>
    private int takenRooms;

    /// <summary>
    /// The last* fields are snapshots of the controls from the end of the previous pass; a
    /// difference from the live value is what marks a change.
    /// </summary>
    private bool[] lastType;
    private bool[] lastGroup;
    private string[] lastPhysicalControls;
    private string[] lastNumbers;
    private string lastTileSet;
    private string lastSeed;
    /// <summary>
    /// Sum of the weights of weighted sliders, reset at the start of every pass.
    /// </summary>
    private int totalWeight = 0;
    /// <summary>
    /// Rooms lost to flooring the weighted shares, handed out one each to weighted sliders in index
    /// order.
    /// </summary>
    private int extraWeightRooms;
    private int tempWeight;
    /// <summary>
    /// Rooms per unit of weight: rooms not held by fixed counts divided by totalWeight.
    /// </summary>
    private float ratio;
    private int numberEdgeTiles;
    private int maxCorridors;
    private string lastTypeCheck;
    private string lastGrid;
    private string lastfow;
    private string lastCoords;
    private string lastCoordPos;
    /// <summary>
    /// genRoom marks a change seen this pass; the next pass turns it into goGenRoom, whose room
    /// fill sets goRenderRoom so the redraw follows one pass later.
    /// </summary>
    private bool genRoom;
    private bool goGenRoom;
    private bool renderRoom;
    private bool goRenderRoom;
    /// <summary>
    /// audio2 plays the looping background music on audioObject; audio1 on this object plays
    /// clicks.
    /// </summary>
    private AudioSource audio2;
    private AudioSource audio1;

    /// <summary>
    /// Seeds every snapshot from the controls' starting state, so the first pass compares against
    /// real values instead of null entries, then sets up the click source and starts the looping
    /// music.
    /// </summary>
    private void Awake()
    {
        lastType = new bool[toggleNumberWeight.Length];
        lastGroup = new bool[toggleGroupCheck.Length];
        lastPhysicalControls = new string[physicalControls.Length];
        lastTypeCheck = stationType.captionText.text;
        lastNumbers = new string[sliderNumbers.Length];
        lastGrid = gridSet.captionText.text;
        lastTileSet = tileSet.captionText.text;
        lastSeed = randomSeed.text;
        lastfow = fow.captionText.text;
        lastCoords = coords.captionText.text;
        lastCoordPos = coordPos.captionText.text;
        genRoom = false;
        goGenRoom = false;
        renderRoom = false;
        goRenderRoom = false;
        audio1 = GetComponent<AudioSource>();
        audio1.clip = click;
        audio1.volume = 0.15f;

        
        for (int i = 0; i < sliderNumbers.Length; i++)
        {
            lastNumbers[i] = sliderNumbers[i].text;
        }
        for (int i = 0; i < balanceSlider.Length; i++)
        {
            lastType[i] = toggleNumberWeight[i].isOn;
        }
        for (int i = 0; i < toggleGroupCheck.Length; i++)
        {
            lastGroup[i] = toggleGroupCheck[i].isOn;
        }
        for (int i = 0; i < physicalControls.Length; i++)
        {
            lastPhysicalControls[i] = physicalControls[i].text;
        }

        audio2 = audioObject.GetComponent<AudioSource>();
        audio2.clip = background;
        audio2.volume = 0.2f;
        audio2.loop = true;
        audio2.Play();
    }

    // Update is called once per frame
    void Update()
    {
        balanceEverything();
    }


    /// <summary>
    /// Order matters: the budget is recomputed first, pending flags are promoted, sliders are
    /// balanced and labelled, changes are acted on, and only then are snapshots refreshed, so a
    /// change counts on the pass it appears and not again.
    /// </summary>
    public void balanceEverything()
    {
        //Change Max Room Count
        //---------------------------//

        totalWeight = 0;
        takenRooms = 0;
        allWeightedRooms = 0;

        // Rereading the stored grid every pass lets a newly generated map change the budget with
        // no other hook.
        getMaxRooms();

        // Requests made on the previous pass are promoted here and carried out near the end of
        // this one.
        if (genRoom)
        {
            goGenRoom = true;
            genRoom = false;
        }

        if (renderRoom)
        {
            goRenderRoom = true;
            renderRoom = false;
        }


        // Fixed-count sliders reserve their value outright; weighted sliders add their weight to
        // totalWeight.
        for (int i = 0; i < balanceSlider.Length; i++)
        {
            if (toggleNumberWeight[i].isOn == false)
            {
                takenRooms += (int)balanceSlider[i].value;
            }
            else if (lastType[i] != toggleNumberWeight[i].isOn)
            {
                // The slider still holds its count this frame, so its weight is the one its own
                // "#" label showed, read as the conversion below reads it.
                totalWeight += (sliderWeights[i].text == "#" || sliderWeights[i].text == "#10+") ? 10 : int.Parse(sliderWeights[i].text.Substring(1));
            }
            else
            {
                totalWeight += (int)balanceSlider[i].value;
            }
        }
        // Example: 50 rooms, 10 taken by counts, weights 8 and 12 give ratio (50-10)/20 = 2, so
        // weight 8 gets 16 rooms. With no weight at all it divides by 1, so every share stays 0.
        ratio = ((float)maxRooms - takenRooms) / (totalWeight == 0 ? 1 : totalWeight);

        // Sums the weighted shares and, on the pass a toggle flips, converts the slider value
        // between count and weight.
        for (int i = 0; i < balanceSlider.Length; i++)
        {
            if (toggleNumberWeight[i].isOn == true)
            {
                allWeightedRooms += Mathf.FloorToInt(balanceSlider[i].value * ratio);
            }
            if (lastType[i] != toggleNumberWeight[i].isOn)  //If this is the frame the weighted toggle is clicked | so that rooms aren't changed when Seed Generation is blocked
            {
                if (toggleNumberWeight[i].isOn)
                {
                    if (sliderWeights[i].text == "#" || sliderWeights[i].text == "#10+") //If uncapped to weighted "#" or "#10+", set to 10
                    {
                        balanceSlider[i].value = 10;
                    }
                    else
                    {
                        sliderWeights[i].text = sliderWeights[i].text.Substring(1); //remove "#"
                        Debug.Log(sliderWeights[i].text);
                        balanceSlider[i].value = int.Parse(sliderWeights[i].text); //set room count back to weight
                    }

                }
                else
                {
                    // Back to a fixed count: the slider resumes the count its label showed and may
                    // grow by the rooms not held by fixed counts. Example: label 16, 50 rooms, 10
                    // taken gives maxValue 56 and value 16.
                    balanceSlider[i].maxValue = int.Parse(sliderNumbers[i].text) + (maxRooms - takenRooms);
                    balanceSlider[i].value = int.Parse(sliderNumbers[i].text);
                }
            }

        }

        // Example: 50 rooms, 10 taken, weights 3 and 4 give ratio 40/7 ≈ 5.71; the shares floor to
        // 17 and 22, so 1 room is left and the first weighted slider in index order shows 18.
        extraWeightRooms = maxRooms - takenRooms - allWeightedRooms;

        for (int i = 0; i < balanceSlider.Length; i++)
        {
            //if a slider isn't weighted
            if (toggleNumberWeight[i].isOn == false)
            {
                //label the number of that room
                sliderNumbers[i].text = balanceSlider[i].value.ToString();
                //count the new weight
                float newRatio = (maxRooms - (takenRooms - balanceSlider[i].value)) / (totalWeight + (balanceSlider[i].value) / ratio);
                // newRatio moves this slider's count out of takenRooms and adds its weight
                // equivalent count / ratio to totalWeight, so count / newRatio is the weight it
                // would carry. Example: 50 rooms, this slider alone taking 10, total weight 20,
                // ratio 2: newRatio = 50 / (20 + 5) = 2, label "#5".
                if (Mathf.RoundToInt((balanceSlider[i].value) / newRatio) > 10)
                {
                    sliderWeights[i].text = "#10+";
                    tempWeight = 10;
                }
                else if (Mathf.RoundToInt((balanceSlider[i].value) / newRatio) < 0)
                {
                    sliderWeights[i].text = "#";
                    tempWeight = 10;
                }
                else
                {
                    sliderWeights[i].text = "#" + Mathf.RoundToInt((balanceSlider[i].value) / newRatio).ToString();
                    tempWeight = Mathf.RoundToInt((balanceSlider[i].value) / newRatio);
                }

                // The count may grow only into rooms not already held by fixed counts; a value of
                // 12 with 50 rooms and 20 taken allows up to 42.
                balanceSlider[i].maxValue = int.Parse(sliderNumbers[i].text) + (maxRooms - takenRooms);
                balanceSlider[i].minValue = 0;
            }
            else
            {
                // Weights are kept to the range 0 to 10, and a value above 10 left over from count
                // mode is clamped.
                balanceSlider[i].maxValue = 10;
                balanceSlider[i].minValue = 0;
                if (balanceSlider[i].value > 10)
                {
                    balanceSlider[i].value = 10;
                }
                sliderWeights[i].text = balanceSlider[i].value.ToString();
                if (extraWeightRooms > 0)
                {
                    sliderNumbers[i].text = (Mathf.FloorToInt(balanceSlider[i].value * ratio) + 1).ToString();
                    extraWeightRooms--;
                }
                else
                {
                    sliderNumbers[i].text = Mathf.FloorToInt(balanceSlider[i].value * ratio).ToString();
                }


            }
        }

        // Written only while empty; a non-empty seed field disables the generate button and the
        // text says the seed is locked, and the isEnglish toggle picks English or German wording.
        if (Path.text == string.Empty)
        {
            if (randomSeed.text != string.Empty)
            {
                if (isEnglish.isOn)
                {
                    Path.text = "Available Rooms: " + maxRooms + " // Random seed locked";
                    generate.interactable = false;
                }
                else
                {
                    Path.text = "Verfügbare Räume: " + maxRooms + " // Seed akzeptiert";
                    generate.interactable = false;
                }
            }
            else
            {
                if (isEnglish.isOn)
                {
                    Path.text = "Available Rooms: " + maxRooms;
                    generate.interactable = true;
                }
                else
                {
                    Path.text = "Verfügbare Räume: " + maxRooms;
                    generate.interactable = true;
                }
            }
        }

        // Shape controls or station type changed: rebuild the map at once, refit the camera to it
        // and queue a room fill.
        for (int j = 0; j < physicalControls.Length; j++)
        {
            if (lastPhysicalControls[j] != physicalControls[j].text || lastTypeCheck != stationType.captionText.text)
            {
                GameObject.Find("_Map Gen").GetComponent<MapGen>().generateMap();
                manageCamera();
                genRoom = true;
                break; //breaks from the loop, but if there are differences, level is regenerated anyway
            }
        }

        // Changed room counts only queue a fill; the map layout stays.
        for (int i = 0; i < sliderNumbers.Length; i++)
        {
            if (lastNumbers[i] != sliderNumbers[i].text)
            {
                genRoom = true;
                break; //breaks from the loop, but if there are differences, level is regenerated anyway
            }
        }

        for (int i = 0; i < toggleGroupCheck.Length; i++)
        {
            if (lastGroup[i] != toggleGroupCheck[i].isOn)
            {
                genRoom = true;
                break; //breaks from the loop, but if there are differences, level is regenerated anyway
            }
        }

        // A new seed rebuilds the map and refits the camera, like a shape change.
        if (lastSeed != randomSeed.text)
        {
            GameObject.Find("_Map Gen").GetComponent<MapGen>().generateMap();
            manageCamera();
            genRoom = true;
        }

        // Display-only dropdowns redraw the current station without regenerating it; each changed
        // dropdown triggers its own redraw.
        if (lastTileSet != tileSet.captionText.text)
        {
            renderStation();
        }

        if (lastGrid != gridSet.captionText.text)
        {
            renderStation();
        }

        if (lastfow != fow.captionText.text)
        {
            renderStation();
        }
        if (lastCoords != coords.captionText.text)
        {
            renderStation();
        }
        if (lastCoordPos != coordPos.captionText.text)
        {
            renderStation();
        }

        //only renders when goRenderRoom is true, bcs on start genRoom and goRenderRoom are both false
        if (goRenderRoom)
        {
            renderStation();
            // Unlike the block above, this rewrites the status text whether or not it is empty,
            // after every redraw.
            if (randomSeed.text != string.Empty)
            {
                if (isEnglish.isOn)
                {
                    Path.text = "Available Rooms: " + maxRooms + " // Random seed locked";
                    generate.interactable = false;
                }
                else
                {
                    Path.text = "Verfügbare Räume: " + maxRooms + " // Seed akzeptiert";
                    generate.interactable = false;
                }
            }
            else
            {
                if (isEnglish.isOn)
                {
                    Path.text = "Available Rooms: " + maxRooms;
                    generate.interactable = true;
                }
                else
                {
                    Path.text = "Verfügbare Räume: " + maxRooms;
                    generate.interactable = true;
                }
            }
            addAudio();
            goRenderRoom = false;
        }

        //only generates when goGenRoom is true, bcs on start genRoom and goGenRoom are both false
        if (goGenRoom)
        {
            GameObject.Find("_Map Gen").GetComponent<RoomGen>().generatRooms();
            goGenRoom = false;
            // The redraw is deferred to the next pass, where the goRenderRoom block runs before
            // this one.
            goRenderRoom = true;
        }

        // The arrays are reallocated each pass, so their lengths follow the live control arrays.
        lastType = new bool[toggleNumberWeight.Length];
        lastGroup = new bool[toggleGroupCheck.Length];
        lastPhysicalControls = new string[physicalControls.Length];
        lastTypeCheck = stationType.captionText.text;
        lastNumbers = new string[sliderNumbers.Length];
        lastGrid = gridSet.captionText.text;
        lastTileSet = tileSet.captionText.text;
        lastSeed = randomSeed.text;
        lastfow = fow.captionText.text;
        lastCoords = coords.captionText.text;
        lastCoordPos = coordPos.captionText.text;

        for (int i = 0; i < sliderNumbers.Length; i++)
        {
            lastNumbers[i] = sliderNumbers[i].text;
        }
        for (int i = 0; i < balanceSlider.Length; i++)
        {
            lastType[i] = toggleNumberWeight[i].isOn;
        }
        for (int i = 0; i < toggleGroupCheck.Length; i++)
        {
            lastGroup[i] = toggleGroupCheck[i].isOn;
        }
        for (int i = 0; i < physicalControls.Length; i++)
        {
            lastPhysicalControls[i] = physicalControls[i].text;
        }
    }


    /// <summary>
    /// Looks up the object named "_Map Gen" on every call and asks its MapRender to redraw.
    /// </summary>
    public void renderStation()
    {
        GameObject.Find("_Map Gen").GetComponent<MapRender>().renderStation();
    }

    /// <summary>
    /// Prefers the SpaceStation key and falls back to MapGen. Example: a 4 by 3 grid with 2 tiles
    /// coded None gives maxRooms = 12 - 2 = 10. The loop reads width * height entries of
    /// roomsTiles, so the stored array must be at least that long.
    /// </summary>
    public void getMaxRooms()
    {
        string fromJsonFile;
        if (PlayerPrefs.HasKey("SpaceStation"))
        {
            fromJsonFile = PlayerPrefs.GetString("SpaceStation");
        }
        else
        {
            fromJsonFile = PlayerPrefs.GetString("MapGen");
        }

        savefile = JsonUtility.FromJson<SaveFile>(fromJsonFile);
        int count = savefile.height * savefile.width;
        for (int i = 0; i < savefile.height * savefile.width; i++)
        {
            if (savefile.roomsTiles[i] == (int)RoomGen.room.None)
            {
                count--;
            }
        }
        maxRooms = count;

        if (PlayerPrefs.HasKey("SpaceStation"))   //has to reset savefile or else the previously loaded savefile is reassigned and things get messed up
        {
            fromJsonFile = PlayerPrefs.GetString("SpaceStation");
            savefile = new SaveFile();
            savefile = JsonUtility.FromJson<SaveFile>(fromJsonFile);
        }
        // Edge-tile count and corridor limit come from the SpaceStation save when that key exists,
        // otherwise from the MapGen one.
        numberEdgeTiles = savefile.numberOfEdgeTiles;
        maxCorridors = savefile.maxCorridors;
    }

    /// <summary>
    /// Fewer rooms raise the pitch: 5 rooms give 1.5 plus a random 0.5 to 1.25, so 2.0 to 2.75,
    /// while 625 rooms give only the random part. The draw advances UnityEngine.Random's shared
    /// state.
    /// </summary>
    private void addAudio()
    {
        float newPitch = ((625 - maxRooms) / 620.0f) * 1.5f + Random.Range(0.5f, 1.25f);
        audio2.pitch = newPitch;
    }

    /// <summary>
    /// PlayOneShot layers the click over any sound already playing on this source instead of
    /// replacing it.
    /// </summary>
    public void clickSound()
    {
        audio1.PlayOneShot(click, 0.15f);
    }

    /// <summary>
    /// Fits the view to the longer side of the grid; the two branches cover every case, so newSize
    /// is always replaced. Example: width 10, height 6 uses the width: (10 + 1) * 1.28 / 2 = 7.04.
    /// </summary>
    private void manageCamera()
    {
        float newSize = 1;
        // The station MapGen has just written, not the one read at the start of the frame.
        savefile = JsonUtility.FromJson<SaveFile>(PlayerPrefs.GetString("MapGen"));
        if (savefile.height >= savefile.width)
        {
            //size = distance from center to border *2 +1, then 128 because the game runs in 128p and /2 to get 1/4 zoom because BuildCameraMovement runs in 1/4 not in 1/2
            newSize = ((savefile.height + 1) * 1.28f) / 2; //distance from center to border *1.28 +1 range around it, distance in 1.28 scale 128p zoomed 3 steps out, /2 since bcsBuildCameraMovement runs in 1/4 not in 1/2
            mainCam.orthographicSize = newSize;
        }
        else if (savefile.width > savefile.height)
        {
            //size = distance from center to border *2 +1, then 128 because the game runs in 128p, /2 to get 1/4 zoom
            newSize = ((savefile.width + 1) * 1.28f) / 2; //distance from center to border *1.28 +1 range around it, distance in 1.28, /2 since bcsBuildCameraMovement runs in 1/4 not in 1/2
            mainCam.orthographicSize = newSize;
        }

        // The same size becomes both the zoom limit and the current zoom of BuildCameraMovement;
        // its pan bounds are half of each side times 1.28, so 10 by 6 gives 6.4 by 3.84, and the
        // view is recentred on the origin.
        BuildCameraMovement skriptInstanz = Camera.main.GetComponent<BuildCameraMovement>();
        skriptInstanz.maxCamSize = newSize;
        skriptInstanz.orthoSize = newSize;
        skriptInstanz.xBound = savefile.width * 1.28f / 2;
        skriptInstanz.yBound = savefile.height * 1.28f / 2;
        Camera.main.transform.position = new Vector3(0, 0, -10);
    }
}
