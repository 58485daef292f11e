/*
 * Generates a space-station layout on a grid from UI controls, then shows it as sprites and bakes
 * it into PNG files. Start runs one fixed pipeline: read settings, mark a shape of Unreserved
 * cells, trim to that shape plus an empty border, trace its edge, link all free cells into a
 * corridor tree, place landing pads, size and place rooms, set audio and camera, save to
 * PlayerPrefs and start the render coroutines. The grids are indexed [row, col], row along
 * stationWidth (screen x) and col along stationHeight (screen y), and the free-cell lists and
 * row/col cursor fields are shared by most steps.
 */
using UnityEngine;
using TMPro;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class StationGenRefactored : MonoBehaviour {

    public Random.State seedfinder;
	public AudioClip background;
	public GameObject LoadBar;
	public Button createButton;
	public Button savePNG;
	public TextMeshProUGUI savePNGText;
	public GameObject audioObject;

    /// <summary>
    /// Link codes stored in connections: each value lists the open sides of a cell, so N to W (0 to
    /// 3) are dead ends, the two-letter values are bends or straights, the three-letter ones
    /// T-junctions and NESW a crossing. Empty (15) marks a cell no corridor has linked yet.
    /// addLanding compares neighbours against N to W to spot dead ends.
    /// </summary>
    enum connect { 
		N, E, S, W, 
		NE, SE, SW, NW, 
		NS, EW, WNE, NES, ESW, SWN, NESW,
		Empty
	};

	/// <summary>
	/// Cell contents stored in roomType. Numbering starts at 100, so these values never coincide
	/// with a connect code (0 to 15) or a rotation code (1 to 8). None marks cells outside the
	/// station, Unreserved free cells still waiting for a room.
	/// </summary>
	enum room { 
		None = 100, Edge, Unreserved, Landing, Debrief, Corridor, Cargo, Ops, Power, Life, 
		Liv, Med, Mess,Bar, Servers, Shops, Lecture, Hydroponics, Barracks, Armory, 
		Recroom, Engineering, Brig, Research
	};

	/// <summary>
	/// Per-cell orientation codes 1 to 8, the exact range makeRotations draws from; placeSprite and
	/// bgTexRend apply them only to the room layer.
	/// </summary>
	enum rotations {
		None = 1, OneEighty, NinetyCW, NinetyCCW, FlipH, FlipV, FlipD, FlipOD
	};

	/// <summary>
	/// Shape ids for genShape; the field's default 0 is walk, which is what genShape holds if the
	/// dropdown caption matches none of the labels in setVariables.
	/// </summary>
	enum shapes {
		walk, diamond, cross, bridgetCross, circle, L, spindle, pyramid
	}

    /// <summary>
    /// When true, Start also launches bgTexRend, which bakes the PNG files and re-enables the save
    /// button.
    /// </summary>
    public bool process = true;
	float scale = 1f;

	#region variable files

	/// <summary>
	/// Chance from 0 to 1 that a landing pad gets a corridor cell beside it; setVariables
	/// overwrites it with the same slider value as percentCoridors.
	/// </summary>
	float chanceForLandingCorridor = .50f;

	/// <summary>
	/// Landing pad count; 0 asks addLanding to derive a count from the edge length.
	/// </summary>
	int numberLanding = 1;
	int numberOps = 1;
	int numberCargo = 1;
	int numberMedbay = 1;
	int	numberPowergen = 1;
	int numberLifesupport = 1;
	int numberMess = 1;
	int numberQuarters = 1;
	int	numberEmptyPrimaries = 1;

	/// <summary>
	/// Share of corridor candidates (posCorRow/posCorCol) turned into corridor cells, and share of
	/// the cells left after primaries that become secondary rooms.
	/// </summary>
	float percentCoridors = .40f;
	float percentSecondaries = 1.0f;

	/// <summary>
	/// Relative weights that split the secondary room count in setRoomNumbers; only their ratio to
	/// totalWeight matters, and only once there are 11 or more secondaries.
	/// </summary>
	int armoryWeight = 1;
	int barWeight = 1;
	int barracksWeight = 1;
	int brigWeight = 1;
	int engineeringWeight = 1;
	int hydroponicsWeight = 1;
	int lectureWeight = 1;
	int recRoomWeight = 1;
	int	researchWeight = 1;
	int serverWeight = 1;
	int	shoppingWeight = 1;

	#endregion

	#region helper files

	/// <summary>
	/// Parallel grids of one size: roomType holds room values, connections link codes,
	/// roomRotations rotation codes. setVariables allocates and trimExcess replaces all three
	/// together, so they always share dimensions.
	/// </summary>
	int[,] roomType;
	int[,] connections;
	int[,] roomRotations;
	int[,] floorTiles;

    	/// <summary>
    	/// Direction codes of the open sides of the cell last passed to findExits; a cell whose
    	/// code is Empty leaves the previous contents in place.
    	/// </summary>
    	int[] exits;

	/// <summary>
	/// Grid extents: stationWidth bounds the first index (row) and stationHeight the second (col).
	/// Both start as slider values and become the trimmed sizes after trimExcess.
	/// </summary>
	int stationWidth;
	int stationHeight;
	int area;
	/// <summary>
	/// Shared cursor stepped by moveDirection. The shape, corridor, edge, landing and room
	/// placement methods all set and read it, so each leaves it wherever its last step ended.
	/// </summary>
	int row = 0;
	int col = 0;

	/// <summary>
	/// Band width in cells for the two cross shapes, derived from the arm-width slider in
	/// setVariables.
	/// </summary>
	int crossArmSize;
	int genShape;

	// primary rooms
	int numberCorridors;
    	/// <summary>
    	/// Sum of the primary room counts plus corridors, fixed before any cuts in setRoomNumbers.
    	/// </summary>
    	int totalPrimaryRooms;

	// secondary rooms
	int numberSecondaries;
	/// <summary>
	/// A float, so numberSecondaries / totalWeight divides without integer truncation.
	/// </summary>
	float totalWeight;
	int numberArmory;
	int numberBar;
	int numberBarracks;
	int numberBrig;
	int numberEnginerring;
	int numberHydroponics;
	int numberLecture;
	int numberRecRoom;
	int numberResearch;
	int numberServer;
	int numberShops;

	/// <summary>
	/// Parallel lists naming every cell still marked Unreserved: index i in both lists is one cell.
	/// Each placement step removes its cell from both.
	/// </summary>
	List<int> freeRow = new List<int>();
	List<int> freeCol = new List<int>();
	/// <summary>
	/// Cells on the traced outer boundary of the Unreserved region, rebuilt by each findEdgeTiles
	/// call.
	/// </summary>
	List<int> edgeRow = new List<int>();
	List<int> edgeCol = new List<int>();
	/// <summary>
	/// Free cells left after landing placement whose link code is not a single-side dead end;
	/// addCorridorByNumber draws corridor cells only from here.
	/// </summary>
	List<int> posCorRow = new List<int>();
	List<int> posCorCol = new List<int>();
	
	/// <summary>
	/// Cells entered so far by corridorFill, in visit order; its main loop ends once this list is
	/// as long as freeRow.
	/// </summary>
	List<int> freeCorRow = new List<int>();
	List<int> freeCorCol = new List<int>();

	#endregion

	#region texture files

	#region textures

	#region base textures
	/// <summary>
	/// baseSprites[0] is the floor for every cell that is neither None nor a corridor, landing pads
	/// included.
	/// </summary>
	[Header("Sprite Floor Tiles")]

	public Sprite[] baseSprites;

	/// <summary>
	/// Corridor floor and wall sprites exist only for link codes with two or more sides, so a
	/// corridor cell with a single-side code gets neither layer.
	/// </summary>
	public Sprite corridorFloorNE;
	public Sprite corridorFloorNW;
	public Sprite corridorFloorSE;
	public Sprite corridorFloorSW;
	public Sprite corridorFloorNS;
	public Sprite corridorFloorEW;
	public Sprite corridorFloorWNE;
	public Sprite corridorFloorNES;
	public Sprite corridorFloorESW;
	public Sprite corridorFloorSWN;
	public Sprite corridorFloorNESW;

	[Header("Sprite Wall Tiles")]
	public Sprite corridorWallNE;
	public Sprite corridorWallNW;
	public Sprite corridorWallSE;
	public Sprite corridorWallSW;
	public Sprite corridorWallNS;
	public Sprite corridorWallEW;
	public Sprite corridorWallWNE;
	public Sprite corridorWallNES;
	public Sprite corridorWallESW;
	public Sprite corridorWallSWN;
	public Sprite corridorWallNESW;

	/// <summary>
	/// Door overlays for cells that are neither corridor nor landing pad, chosen by link code;
	/// unlike the corridor sets these include the four single-side codes.
	/// </summary>
	public Sprite doorsN;
	public Sprite doorsE;
	public Sprite doorsS;
	public Sprite doorsW;
	public Sprite doorsNE;
	public Sprite doorsNW;
	public Sprite doorsSE;
	public Sprite doorsSW;
	public Sprite doorsNS;
	public Sprite doorsEW;
	public Sprite doorsWNE;
	public Sprite doorsNES;
	public Sprite doorsESW;
	public Sprite doorsSWN;
	public Sprite doorsNESW;

	/// <summary>
	/// Room art drawn on layer 12 and turned by roomRotations; arboretumRoom is the sprite used for
	/// Hydroponics cells.
	/// </summary>
	[Header("Sprite Room Tiles")]
	public Sprite landingPad;
	public Sprite debfriefRoom;

	public Sprite cargoBay;

	public Sprite lifeSupportRoom;
	public Sprite livingQuartersRoom;
	public Sprite medBay;
	public Sprite messHallRoom;
	public Sprite opsRoom;
	public Sprite powerGenRoom;
	public Sprite barRoom;
	public Sprite serverRoom;
	public Sprite shopsRoom;
	public Sprite lectureRoom;
	public Sprite arboretumRoom;
	public Sprite barracksRoom;
	public Sprite armoryRoom;
	public Sprite recreationRoom;
	public Sprite engineeringRoom;
	public Sprite brigRoom;
	public Sprite researchRoom;

	#endregion

	#region sliders

	/// <summary>
	/// Read only during Start, through setVariables and createStructure; the generated grids ignore
	/// later changes.
	/// </summary>
	[Header("Control Sliders")]
	public Slider setMinMaxWidth;
	public Slider setMinMaxHeight;
	public Slider setDensity;
	public Slider setCrossArmWidth;
	public Slider crossArmOffset;
	public Slider innerDiameter;
	public TMP_Dropdown setShape;

	public Slider setpercentCorridors;
	public Slider setpercentSecondaries;

	[Header("Primary Room Sliders")]
	public Slider setnumberLanding;
	public Slider setnumberOps;
	public Slider setnumberCargo;
	public Slider setnumberMedbay;
	public Slider setnumberPowergen;
	public Slider setnumberLifesupport;
	public Slider setnumberMess;
	public Slider setnumberQuarters;
	public Slider setnumberEmptyPrimaries;

	[Header("Secondary Room Sliders")]
	public Slider setarmoryWeight;
	public Slider setbarWeight;
	public Slider setbarracksWeight;
	public Slider setbrigWeight;
	public Slider setengineeringWeight;
	public Slider sethydroponicsWeight;
	public Slider setlectureWeight;
	public Slider setrecRoomWeight;
	public Slider setresearchWeight;
	public Slider setserverWeight;
	public Slider setshoppingWeight;

	/// <summary>
	/// On means groupRoom places that room type as adjacent clusters; off means addRoomByNumber
	/// scatters it over random free cells.
	/// </summary>
	[Header("Group Options")]
	public Toggle groupOps;
	public Toggle groupPower;
	public Toggle groupCargo;
	public Toggle groupMedbay;
	public Toggle groupQuarters;
	public Toggle groupMesshall;
	public Toggle groupLifesupport;

	public Toggle groupArmory;
	public Toggle groupBar;
	public Toggle groupBarracks;
	public Toggle groupBrig;
	public Toggle groupEngineering;
	public Toggle groupHydroponics;
	public Toggle groupLecturehall;
	public Toggle groupRecroom;
	public Toggle groupResearch;
	public Toggle groupServers;
	public Toggle groupShops;

	#endregion

    #region objects

	/// <summary>
	/// Written to PlayerPrefs under "Station Seed" by saveArrays.
	/// </summary>
	int stationSeed = 0;

	/// <summary>
	/// Parent of every sprite object placeSprite creates; setVariables makes a new one on each
	/// Start.
	/// </summary>
	GameObject parentGameObject;
	GameObject floorQuad;
	GameObject wallQuad;
	GameObject roomQuad;
	/// <summary>
	/// Output pixels per source pixel side in the baked textures; placePixel writes a 2x2 block
	/// when it is above 1, and bgTexRend adds its row skip only when it is exactly 2.
	/// </summary>
	int resMultiplier = 1;
	/// <summary>
	/// Number of source pixels bgTexRend has processed, which drives the load bar width.
	/// </summary>
	float loadProgress = 0;

	/// <summary>
	/// Camera whose orthographic size manageCamera sets.
	/// </summary>
	[Header("Camera")]

	public Camera mainCam;

	#endregion

    #endregion

    #endregion

    #region main functions

    /// <summary>
    /// The order matters: the shape code only writes Unreserved, so the grids are filled with
    /// defaults first; trimExcess runs before findEdgeTiles, which reads neighbours without bounds
    /// checks and relies on its empty border, and every later step uses the free lists it rebuilds
    /// in new coordinates; corridorFill precedes addLanding, which follows link codes; and
    /// setRoomNumbers follows addLanding because it counts the free and candidate cells left after
    /// pads are placed.
    /// </summary>
    void Start() {
		setVariables();
		fillArray(ref roomType, (int)room.None);
		fillArray(ref connections, (int)connect.Empty);
		fillArray(ref roomRotations, (int)rotations.None);
		createStructure(genShape);
		trimExcess();
		findEdgeTiles();
		corridorFill();
		makeRotations(ref roomRotations);
		addLanding();
		setRoomNumbers();
		addRooms();
		addAudio();
		manageCamera();
		saveArrays();
		writeToFile();
		// quadRend builds all sprites in one frame, while bgTexRend spreads the pixel bake over
		// many frames by yielding.
		StartCoroutine("quadRend");
		if (process) {
			StartCoroutine("bgTexRend");
		}
	}

	/// <summary>
	/// Copies every control value into fields and allocates the three grids at the slider size.
	/// Counts and weights are floored, so a slider at 2.9 gives 2.
	/// </summary>
	void setVariables() {
		// Made here, so each Start gets a new parent for its sprites.
		parentGameObject = new GameObject("SpaceStation");

		// The save button stays disabled until bgTexRend has written the PNG files.
		savePNG.interactable = false;
		savePNGText.color = Color.white;
		savePNGText.text = "Processing...";

		stationWidth = Mathf.RoundToInt(setMinMaxWidth.value);
		stationHeight = Mathf.RoundToInt(setMinMaxHeight.value);
		// Allocated before createStructure, which indexes them with the untrimmed width and
		// height.
		roomType = new int[stationWidth, stationHeight];
		connections = new int[stationWidth, stationHeight];
		roomRotations = new int[stationWidth, stationHeight];
		
		percentCoridors = setpercentCorridors.value;
		// The landing corridor chance reads the same slider as the corridor share.
		chanceForLandingCorridor = setpercentCorridors.value;
		percentSecondaries = setpercentSecondaries.value;

		numberLanding = Mathf.FloorToInt(setnumberLanding.value);
		numberOps = Mathf.FloorToInt(setnumberOps.value);
		numberCargo = Mathf.FloorToInt(setnumberCargo.value);
		numberMedbay = Mathf.FloorToInt(setnumberMedbay.value);
		numberPowergen = Mathf.FloorToInt(setnumberPowergen.value);
		numberLifesupport = Mathf.FloorToInt(setnumberLifesupport.value);
		numberMess = Mathf.FloorToInt(setnumberMess.value);
		numberQuarters = Mathf.FloorToInt(setnumberQuarters.value);
		numberEmptyPrimaries = Mathf.FloorToInt(setnumberEmptyPrimaries.value);

		armoryWeight = Mathf.FloorToInt(setarmoryWeight.value);
		barWeight = Mathf.FloorToInt(setbarWeight.value);
		barracksWeight = Mathf.FloorToInt(setbarracksWeight.value);
		brigWeight = Mathf.FloorToInt(setbrigWeight.value);
		engineeringWeight = Mathf.FloorToInt(setengineeringWeight.value);
		hydroponicsWeight = Mathf.FloorToInt(sethydroponicsWeight.value);
		lectureWeight = Mathf.FloorToInt(setlectureWeight.value);
		recRoomWeight = Mathf.FloorToInt(setrecRoomWeight.value);
		researchWeight = Mathf.FloorToInt(setresearchWeight.value);
		serverWeight = Mathf.FloorToInt(setserverWeight.value);
		shoppingWeight = Mathf.FloorToInt(setshoppingWeight.value);

		// The shape is chosen by matching the dropdown's visible caption against English and
		// German labels, not by its index.
		if (setShape.captionText.text == "Random Path" || setShape.captionText.text == "Zufällig") 
		{
			genShape = (int)shapes.walk;
		}
		else if (setShape.captionText.text == "Diamond" || setShape.captionText.text == "Diamant") 
		{
			genShape = (int)shapes.diamond;
		}
		else if (setShape.captionText.text == "Cross" || setShape.captionText.text == "Kreuz A") 
		{
			genShape = (int)shapes.cross;
			// Odd widths use (v - 0.5) * 2 and even widths v * 2, truncated, so v = 2 gives an arm
			// of 3 cells on an odd grid and 4 on an even one, an odd band for an odd centre and an
			// even band for an even one.
			if (stationWidth % 2 == 1) {
				crossArmSize = (int)((setCrossArmWidth.value - .5f) * 2);
			}
			else if (stationWidth % 2 == 0) {
				crossArmSize = (int)(setCrossArmWidth.value * 2);
			}
		}
		else if (setShape.captionText.text == "B Cross" || setShape.captionText.text == "Kreuz B") 
		{
			genShape = (int)shapes.bridgetCross;
			// For the offset cross the slider value is the arm width itself, truncated to an int.
			crossArmSize = (int)(setCrossArmWidth.value);
		}
		else if (setShape.captionText.text == "Circle" || setShape.captionText.text == "Kreis") 
		{
			genShape = (int)shapes.circle;
		}
		else if (setShape.captionText.text == "Spindle" || setShape.captionText.text == "Spindel") 
		{
			genShape = (int)shapes.spindle;
		}
		else if (setShape.captionText.text == "Pyramid" || setShape.captionText.text == "Pyramide")
		{
			genShape = (int)shapes.pyramid;
		}
	}

	/// <summary>
	/// Sets every cell of the grid to one value; Start uses it so cells the shape code never
	/// touches read as None, Empty or no rotation.
	/// </summary>
	void fillArray(ref int[,] array, int room) {
		for (int a = 0; a < array.GetLength(0); a++) {
			for (int b = 0; b < array.GetLength(1); b++) {
				array[a,b] = room;
			}
		}
	}

	/// <summary>
	/// Gives every cell, border included, a random rotation code; Random.Range with int bounds
	/// excludes the upper bound, so the codes run 1 to 8.
	/// </summary>
	void makeRotations(ref int[,] array) {
		for (int a = 0; a < array.GetLength(0); a++) {
			for (int b = 0; b < array.GetLength(1); b++) {
				array[a,b] = Random.Range(1,9);
			}
		}
	}

	#region structure creation

	/// <summary>
	/// Marks the cells of the chosen shape Unreserved in roomType and appends each to
	/// freeRow/freeCol. For the walk, area is the target step count; every other branch resets it
	/// to 0 and counts the cells it marks, and addAudio later reads it for pitch. Rows span
	/// stationWidth and columns stationHeight, and several branches bound columns by the width, so
	/// they expect a square grid.
	/// </summary>
	void createStructure(int genType) {
		area = Mathf.RoundToInt(stationWidth * stationHeight * setDensity.value);
		int direction = 0;

		if (genType == (int)shapes.walk) 
		{
			area = Mathf.RoundToInt(stationWidth * stationHeight * setDensity.value);
			// The walk starts at the grid centre, e.g. (10, 10) on 20 x 20; the start cell itself
			// is only marked if a later step enters it.
			row = Mathf.RoundToInt(stationWidth / 2);
			col = Mathf.RoundToInt(stationHeight / 2);
			for (int a = 0; a < area; a++) 
			{
				// Each step tries one random direction; directionIsSafe only accepts a neighbour
				// inside the grid that is still None, so each cell is entered and recorded once.
				// Density 0.5 on 20 x 20 gives 200 steps.
				direction = Random.Range(0, 4);
				if (directionIsSafe(direction, row, col, (int)room.None, roomType)) 
				{
					moveDirection(direction);
					roomType[row, col] = (int)room.Unreserved;
					freeRow.Add(row);
					freeCol.Add(col);
				}
				else 
				{
					// When the cursor is blocked, a random recorded cell and direction are retried
					// until one has a None neighbour; the walk then continues from the cell just
					// entered.
					bool validPlace = true;
					while (validPlace) 
					{
						int pickPos = Random.Range(0,freeCol.Count);
						direction = Random.Range(0, 4);
						if (directionIsSafe(direction, freeRow[pickPos], freeCol[pickPos], (int)room.None, roomType)) 
						{
							row = freeRow[pickPos];
							col = freeCol[pickPos];
							moveDirection(direction);
							roomType[row,col] = (int)room.Unreserved;
							freeRow.Add(row);
							freeCol.Add(col);
							validPlace = false;
						}
					}
				}
			}
		}
		
		else if (genType == (int)shapes.diamond) 
		{
			// Diamond: each row index gets a centred run of cells whose length grows by two per
			// row up to the middle and shrinks after it.
			int rowWidth = 0;
			int rowStart = 0;
			area = 0;
			
			if (stationWidth % 2 == 1)
			{
				for (row = 0; row < stationWidth; row++) 
				{
					// Odd width, upper half and middle: length 2 * row + 1 starting at (width -
					// length) / 2. For width 5, rows 0 to 2 cover columns 2, 1 to 3 and 0 to 4.
					if (row < (stationWidth + 1) / 2) 
					{
						rowWidth = row * 2 + 1;
						rowStart = ((stationWidth - (row * 2 + 1)) / 2);
						for (col = rowStart; col < rowStart + rowWidth; col++) 
						{
							roomType[row,col] = (int)room.Unreserved;
							freeRow.Add(row);
							freeCol.Add(col);
							area++;
						}
					}
					else if (row >= stationWidth / 2) 
					{
						// Lower half: the run starts one column left of rowStart and is rowWidth +
						// 1 long, so for width 5 row 3 covers columns 1 to 3 and row 4 column 2,
						// mirroring the top.
						rowWidth = (stationWidth - 1 - row) * 2;
						rowStart = ((stationWidth - (stationWidth - 1 - row) * 2 + 1) / 2);
						for (col = rowStart - 1; col < rowStart + rowWidth; col++) 
						{
							roomType[row,col] = (int)room.Unreserved;
							freeRow.Add(row);
							freeCol.Add(col);
							area++;
						}
					}
				}
			}
			// Even width: rows pair up around the centre, e.g. width 4 gives runs of 2, 4, 4 and 2
			// cells on columns 1 to 2, 0 to 3, 0 to 3 and 1 to 2.
			if (stationWidth % 2 == 0) 
			{
				for (row = 0; row < stationWidth; row++) 
				{
					if (row < (stationWidth / 2)) 
					{
						rowWidth = row * 2 + 2;
						rowStart = ((stationWidth - (row * 2 + 1)) / 2);
						for (col = rowStart; col < rowStart + rowWidth; col++) 
						{
							roomType[row,col] = (int)room.Unreserved;
							freeRow.Add(row);
							freeCol.Add(col);
							area++;
						}
					}
					else if (row >= stationWidth / 2) 
					{
						rowWidth = (stationWidth - 1 - row) * 2 + 2;
						rowStart = ((stationWidth - (stationWidth - 1 - row) * 2 - 1 ) / 2);
						for (col = rowStart; col < rowStart + rowWidth; col++) 
						{
							roomType[row,col] = (int)room.Unreserved;
							freeRow.Add(row);
							freeCol.Add(col);
							area++;
						}
					}
				}
			}
		}
		
		else if (genType == (int)shapes.L) 
		{		
			area = 0;
			for (row = 0; row < stationWidth; row++) 
			{
				for (col = 0; col < stationHeight; col++) 
				{
					if (Mathf.Abs(row) < Mathf.FloorToInt(stationWidth / 2f) || Mathf.Abs(col) < Mathf.FloorToInt(stationHeight / 2f)) 
					{
						roomType[row,col] = (int)room.Unreserved;
						freeRow.Add(row);
						freeCol.Add(col);
						area++;
					}
				}
			}
		}

		else if (genType == (int)shapes.cross) 
		{
			// Plus shape: a band of crossArmSize rows and a band of crossArmSize columns, both
			// centred.
			area = 0;
			if (stationWidth % 2 == 1)
			{
				for (row = 0; row < stationWidth; row++) 
				{
					for (col = 0; col < stationHeight; col++) 
					{
						// Odd width keeps rows within stationWidth / 2 ± (arm / 2 + 0.5) - 1;
						// width 9 with arm 3 gives bounds 3 to 5, exactly three rows. Columns use
						// the same test around stationHeight / 2.
						if ((row <= stationWidth / 2 + (crossArmSize / 2f + .5f) - 1 && row >= stationWidth / 2 - (crossArmSize / 2f + .5f) + 1) || 
						(col <= stationHeight / 2 + (crossArmSize / 2f + .5f) - 1 && col >= stationHeight / 2 - (crossArmSize / 2f + .5f) + 1)) 
						{
							roomType[row,col] = (int)room.Unreserved;
							freeRow.Add(row);
							freeCol.Add(col);
							area++;
						}
					}
				}
			}
			else if (stationWidth % 2 == 0) 
			{
				for (row = 0; row < stationWidth; row++) 
				{
					for (col = 0; col < stationHeight; col++) 
					{
						// Even width keeps the half-open band [w/2 - arm/2, w/2 + arm/2), so width
						// 10 with arm 4 keeps rows 3 to 6. The column band here is also centred on
						// stationWidth / 2.
						if ((row < stationWidth / 2 + (crossArmSize / 2) && row >= stationWidth / 2 - (crossArmSize / 2)) || 
						(col < stationWidth / 2 + (crossArmSize / 2) && col >= stationWidth / 2 - (crossArmSize / 2))) 
						{
							roomType[row,col] = (int)room.Unreserved;
							freeRow.Add(row);
							freeCol.Add(col);
							area++;
						}
					}
				}
			}
		}

		else if (genType == (int)shapes.bridgetCross) 
		{
			// Offset cross: four arms crossArmSize thick, each shifted crossArmOffset from the
			// centre line and running from one edge to just past the centre, so they meet as a
			// pinwheel rather than a plus.
			area = 0;
			if (stationWidth % 2 == 1)
			{
				for (row = 0; row < stationWidth; row++) 
				{
					for (row = 0; row < stationWidth; row++) 
					{
						for (col = 0; col < stationHeight; col++) 
						{
							// The four clauses are the four arms: rows just below centre reaching
							// columns up to centre + offset, rows just above centre from centre -
							// offset onward, and the same two patterns with rows and columns
							// swapped. && binds tighter than ||, so each clause stands alone.
							if ((row < stationWidth / 2 - crossArmOffset.value) && (row >= stationWidth / 2 - crossArmSize - crossArmOffset.value) && col <= stationWidth / 2 + crossArmOffset.value || 
							((row > stationWidth / 2 + crossArmOffset.value) && row <= stationWidth / 2 + crossArmSize + crossArmOffset.value) && col >= stationWidth / 2 - crossArmOffset.value ||
							(col > stationWidth / 2 + crossArmOffset.value) && col <= stationWidth / 2 + (crossArmSize) + crossArmOffset.value && row <= stationWidth / 2 + crossArmOffset.value ||
							(col >= stationWidth / 2 - crossArmSize - crossArmOffset.value) && col < stationWidth / 2 - crossArmOffset.value && row >= stationWidth / 2 - crossArmOffset.value)
							{
								roomType[row,col] = (int)room.Unreserved;
								freeRow.Add(row);
								freeCol.Add(col);
								area++;
							}
						}
					}
				}
			}
			if (stationWidth % 2 == 0) 
			{
				for (row = 0; row < stationWidth; row++) 
				{
					for (col = 0; col < stationHeight; col++) 
					{
						if ((row < stationWidth / 2 - crossArmOffset.value) && (row >= stationWidth / 2 - crossArmSize - crossArmOffset.value) && col < stationWidth / 2 + crossArmOffset.value || 
						((row >= stationWidth / 2 + crossArmOffset.value) && row < stationWidth / 2 + crossArmSize + crossArmOffset.value) && col >= stationWidth / 2 - crossArmOffset.value ||
						(col >= stationWidth / 2 + crossArmOffset.value) && col < stationWidth / 2 + (crossArmSize) + crossArmOffset.value && row < stationWidth / 2 + crossArmOffset.value ||
						(col >= stationWidth / 2 - crossArmSize - crossArmOffset.value) && col < stationWidth / 2 - crossArmOffset.value && row >= stationWidth / 2 - crossArmOffset.value)
						{
							roomType[row,col] = (int)room.Unreserved;
							freeRow.Add(row);
							freeCol.Add(col);
							area++;
						}
					}
				}
			}
		}

		else if (genType == (int)shapes.circle) 
		{
			// Disc centred on cell (center, center) with center = floor(width / 2); cells nearer
			// the centre than innerDiameter stay None, leaving a ring.
			area = 0;
			float distanceFromCenter = 0;
			int center = Mathf.FloorToInt(stationWidth/2);
			if (stationWidth % 2 == 1) 
			{
				for (row = 0; row < stationWidth; row++) 
				{
					for (col = 0; col < stationHeight; col++) 
					{
						// Odd width measures from cell to centre cell: for width 9, (4, 0) is 4
						// away and kept since 4 - 0.5 <= 4, while (1, 0) is 5 away and dropped.
						distanceFromCenter = Mathf.Sqrt(Mathf.Abs(row - center) * Mathf.Abs(row - center) + Mathf.Abs(col - center) * Mathf.Abs(col - center));
						if (distanceFromCenter - .5f <= center && distanceFromCenter >= innerDiameter.value) 
						{
							roomType[row,col] = (int)room.Unreserved;
							freeRow.Add(row);
							freeCol.Add(col);
							area++;
						}
					}
				}
			}
			if (stationWidth % 2 == 0) 
			{
				for (row = 0; row < stationWidth; row++) 
				{
					for (col = 0; col < stationHeight; col++) 
					{
						// Even width measures from each cell's middle (index + 0.5) to the grid
						// centre: for width 8, (0, 3) is about 3.54 away and kept, (0, 0) about
						// 4.95 and dropped.
						distanceFromCenter = Mathf.Sqrt(Mathf.Abs(row+.5f - center) * Mathf.Abs(row+.5f - center) 
						+ Mathf.Abs(col+.5f - center) * Mathf.Abs(col+.5f - center));
						if (distanceFromCenter < center && distanceFromCenter >= innerDiameter.value) 
						{
							roomType[row,col] = (int)room.Unreserved;
							freeRow.Add(row);
							freeCol.Add(col);
							area++;
						}
					}
				}
			}
			
		}

		else if (genShape == (int)shapes.spindle) 
		{
			// Spindle: every column gets a random-length run of rows centred on the middle, so on
			// odd widths the middle row is filled in every column, which corridorFill later turns
			// into a spine.
			int rowWidth = 0;
			int rowStart = 0;
			area = 0;
			
			if (stationWidth % 2 == 1)
			{
				for (col = 0; col < stationHeight; col++) 
				{
					// Odd width: length 2k + 1 with k from 0 to (width - 1) / 2, so width 7 gives
					// 1, 3, 5 or 7 cells starting at (7 - length) / 2.
					rowWidth = Random.Range(0, ((stationWidth + 1) / 2)) * 2 + 1;
					rowStart = ((stationWidth - (rowWidth)) / 2);
					for (row = rowStart; row < rowStart + rowWidth; row++) 
					{
						roomType[row,col] = (int)room.Unreserved;
						freeRow.Add(row);
						freeCol.Add(col);
						area++;
					}
				}
			}
			else if (stationWidth % 2 == 0) 
			{
				for (col = 0; col < stationHeight; col++) 
				{
					// Even width: length 2k with k from 2 to width / 2 - 1, so width 10 gives 4, 6
					// or 8 cells, each covering rows 4 and 5.
					rowWidth = Random.Range(2, stationWidth/2) * 2;
					rowStart = ((stationWidth - (rowWidth)) / 2);
					for (row = rowStart; row < rowStart + rowWidth; row++) 
					{
						roomType[row,col] = (int)room.Unreserved;
						freeRow.Add(row);
						freeCol.Add(col);
						area++;
					}
				}
			}
		}

		else if (genType == (int)shapes.pyramid) 
		{
			// Triangle: column c keeps width - 2c rows starting at row c, so width 7 gives 7, 5, 3
			// and 1 cells in columns 0 to 3 and nothing beyond.
			int rowWidth = 0;
			int rowStart = 0;
			area = 0;
			
			for (col = 0; col < stationHeight; col++) 
			{
				rowWidth = (stationWidth - col * 2);
				rowStart = ((stationWidth - (rowWidth)) / 2);
				for (row = rowStart; row < rowStart + rowWidth; row++) 
				{
					roomType[row, col] = (int)room.Unreserved;
					freeRow.Add(row);
					freeCol.Add(col);
					area++;
				}
			}
		}
	}

	#endregion

	#region corridor fill

	/// <summary>
	/// Links the free cells into a corridor tree by writing link codes into connections, then, for
	/// the spindle, adds a straight spine along the middle. A cell can only be entered while its
	/// link code is still Empty, and each entry after the first adds one link to a visited cell, so
	/// before the spine step the links join the free cells without loops.
	/// </summary>
	void corridorFill() {
		int direction = 0;
		// The walk starts on a random free cell, which only joins the visited list when a later
		// step enters it.
		int pickPos = Random.Range(0,freeCol.Count);
		
		row = freeRow[pickPos];
		col = freeCol[pickPos];

		// Runs until the visited list is as long as the free list, i.e. every free cell has been
		// entered once.
		while (freeCorRow.Count < freeRow.Count) 
		{
			direction = Random.Range(0, 4);
			// A step needs the neighbour to be both Unreserved and still unlinked (Empty), which
			// keeps the walk out of visited cells.
			if (directionIsSafe(direction, row, col, (int)room.Unreserved, roomType) && directionIsSafe(direction, row, col, (int)connect.Empty, connections))
			{
				moveDirection(direction);
				freeCorRow.Add(row);
				freeCorCol.Add(col);
				// Links the new cell back toward its origin ((direction + 2) % 4 is the opposite
				// side) and the previous visited cell toward it; the guard skips the first step,
				// whose origin is the start cell not yet in the list.
				if (freeCorCol.Count > 1) 
				{
					addExit(row, col, (direction + 2) % 4);
					addExit(freeCorRow[freeCorRow.Count - 2], freeCorCol[freeCorCol.Count - 2], direction);
				}
			}
			else if (freeCorRow.Count > 0) 
			{
				bool validPlace = false;
				// Once stuck, this loop keeps branching from random visited cells: it stops only
				// when a branch was placed and the visited count has reached the free count, so it
				// completes the whole tree itself.
				while (!validPlace || freeCorRow.Count < freeRow.Count) 
				{
					int checkNumber = Random.Range(0, freeCorRow.Count);
					direction = Random.Range(0, 4);
					if (directionIsSafe(direction, freeCorRow[checkNumber], freeCorCol[checkNumber], (int)room.Unreserved, roomType) && directionIsSafe(direction, freeCorRow[checkNumber], freeCorCol[checkNumber], (int)connect.Empty, connections))
					{
						row = freeCorRow[checkNumber];
						col = freeCorCol[checkNumber];
						// The old cell gets the side facing the new one before the move, the new
						// cell the opposite side after it.
						addExit(row, col, direction);
						moveDirection(direction);
						addExit(row, col, (direction + 2) % 4);
						freeCorRow.Add(row);
						freeCorCol.Add(col);
						validPlace = true;
					}
				}
			}
		}

		// Spine: every middle-row cell is linked to each Unreserved neighbour. East and west links
		// are written on both cells at once; north and south only need one side here because the
		// neighbouring column's pass adds the matching side.
		if (genShape == (int)shapes.spindle) 
		{
			if (stationWidth % 2 == 1)
			{
				for (col = 0; col < stationHeight; col++) 
				{
					if (directionIsSafe(1, (stationWidth - 1) / 2, col, (int)room.Unreserved, roomType)) 
					{
						addExit((stationWidth - 1) / 2, col, 1);
						addExit((stationWidth - 1) / 2 + 1, col, 3);
					}
					if (directionIsSafe(2, (stationWidth - 1) / 2, col, (int)room.Unreserved, roomType)) 
					{
						addExit((stationWidth - 1) / 2, col, 2);
					}
					if (directionIsSafe(3, (stationWidth - 1) / 2, col, (int)room.Unreserved, roomType)) 
					{
						addExit((stationWidth - 1) / 2, col, 3);
						addExit((stationWidth - 1) / 2 - 1, col, 1);
					}
					if (directionIsSafe(0, (stationWidth - 1) / 2, col, (int)room.Unreserved, roomType)) 
					{
						addExit((stationWidth - 1) / 2, col, 0);
					}
				}

				// Spine cells with more than one link become corridor cells and leave the free
				// list, so later room placement passes over them.
				for (col = 0; col < stationHeight; col++) 
				{
					findExits((stationWidth - 1) / 2, col);
					if (exits.Length > 1) 
					{
						roomType[(stationWidth - 1) / 2, col] = (int)room.Corridor;
						removeCoords(ref freeRow, ref freeCol, (stationWidth - 1) / 2, col);
					}
				}
			}
			else if (stationWidth % 2 == 0)
			{
				// Even widths have two middle rows, w / 2 - 1 and w / 2; each gets the same
				// four-way linking, and the east link of the first and the west link of the second
				// join the pair.
				for (col = 0; col < stationHeight; col++) 
				{
					if (directionIsSafe(1, stationWidth / 2-1, col, (int)room.Unreserved, roomType)) 
					{
						addExit(stationWidth / 2 - 1, col, 1);
						addExit(stationWidth / 2 - 1 + 1, col, 3);
					}
					if (directionIsSafe(2, stationWidth / 2-1, col, (int)room.Unreserved, roomType)) 
					{
						addExit(stationWidth / 2 - 1, col, 2);
					}
					if (directionIsSafe(3, stationWidth / 2-1, col, (int)room.Unreserved, roomType)) 
					{
						addExit(stationWidth / 2 - 1, col, 3);
						addExit(stationWidth / 2 - 1 - 1, col, 1);
					}
					if (directionIsSafe(0, stationWidth / 2-1, col, (int)room.Unreserved, roomType)) 
					{
						addExit(stationWidth / 2 - 1, col, 0);
					}

					if (directionIsSafe(1, stationWidth / 2, col, (int)room.Unreserved, roomType)) 
					{
						addExit(stationWidth / 2, col, 1);
						addExit(stationWidth / 2 + 1, col, 3);
					}
					if (directionIsSafe(2, (stationWidth - 1) / 2, col, (int)room.Unreserved, roomType)) 
					{
						addExit(stationWidth / 2, col, 2);
					}
					if (directionIsSafe(3, stationWidth / 2, col, (int)room.Unreserved, roomType)) 
					{
						addExit(stationWidth / 2, col, 3);
						addExit(stationWidth / 2 -1, col, 1);
					}
					if (directionIsSafe(0, stationWidth / 2, col, (int)room.Unreserved, roomType)) 
					{
						addExit(stationWidth / 2, col, 0);
					}
				}

				// Both middle rows of a column become corridor when row w / 2 has more than one
				// link.
				for (col = 0; col < stationHeight; col++) 
				{
					findExits(stationWidth / 2, col);
					if (exits.Length > 1) 
					{
						roomType[stationWidth / 2, col] = (int)room.Corridor;
						removeCoords(ref freeRow, ref freeCol, stationWidth / 2, col);

						roomType[stationWidth / 2 - 1, col] = (int)room.Corridor;
						removeCoords(ref freeRow, ref freeCol, stationWidth / 2 -1, col);
					}
				}
			}
		}
	}

	#endregion

	#region trim
	
	/// <summary>
	/// Shrinks the grids to the bounding box of the free cells plus a one-cell None border on every
	/// side, then rebuilds the free lists in the new coordinates. findEdgeTiles relies on that
	/// border, since it reads the four neighbours of Unreserved cells without bounds checks.
	/// </summary>
	void trimExcess() {

		int lowestRow = stationWidth;
		int lowestCol = stationHeight;

		int highestRow = 0;
		int highestCol = 0;

		// check for lowest and highest values in free space
		for (int a = 0; a < freeCol.Count; a++) {
			if (freeRow[a] < lowestRow) {
				lowestRow = freeRow[a];
			}
			if (freeRow[a] > highestRow) {
				highestRow = freeRow[a];
			}

			if (freeCol[a] < lowestCol) {
				lowestCol = freeCol[a];
			}
			if (freeCol[a] > highestCol) {
				highestCol = freeCol[a];
			}
		}

		// Size is span + 3: span + 1 cells for the box and one border cell on each side. Free rows
		// 3 to 7 and columns 2 to 10 give a 7 x 11 grid.
		int[,] newType = new int[(highestRow - lowestRow) + 3, (highestCol - lowestCol) + 3];
		int[,] newCorridor = new int[(highestRow - lowestRow) + 3, (highestCol - lowestCol) + 3];
		int[,] newRotation = new int[(highestRow - lowestRow) + 3, (highestCol - lowestCol) + 3];

		for (int a = 0; a <= highestRow - lowestRow + 2; a++) {
			for (int b = 0; b <= highestCol - lowestCol + 2; b++) {
				// Index 0 and the last index in either dimension form the border, set to None,
				// Empty and no rotation.
				if (a == 0 || b == 0) {	
					newType[a, b] = (int)room.None;
					newCorridor[a, b] = (int)connect.Empty;
					newRotation[a, b] = (int)rotations.None;
				}
				else if (a == highestRow - lowestRow + 2 || b == highestCol - lowestCol + 2) {
					newType[a, b] = (int)room.None;
					newCorridor[a, b] = (int)connect.Empty;
					newRotation[a, b] = (int)rotations.None;
				}
				else {
					// Interior cells are copied shifted by lowest - 1, so old row 3 lands at new
					// row 1 in the example above.
					newType[a, b] = roomType[a + lowestRow - 1, b + lowestCol - 1];
					newCorridor[a, b] = connections[a + lowestRow - 1, b + lowestCol - 1];
					newRotation[a, b] = roomRotations[a + lowestRow - 1, b + lowestCol - 1];
				}
			}
		}

		roomType = new int[(highestRow - lowestRow) + 3, (highestCol - lowestCol) + 3];
		connections = new int[(highestRow - lowestRow) + 3, (highestCol - lowestCol) + 3];
		roomRotations = new int[(highestRow - lowestRow) + 3, (highestCol - lowestCol) + 3];

		roomType = newType;
		connections = newCorridor;
		roomRotations = newRotation;

		// From here on width and height are the trimmed sizes used by every later step and both
		// render coroutines.
		stationWidth = roomType.GetLength(0);
		stationHeight = roomType.GetLength(1);

		// Coordinates have shifted, so the free lists are rebuilt from the grid; the scan order
		// leaves them sorted by row, then column.
		freeCol.Clear();
		freeRow.Clear();

		for (int a = 0; a < stationWidth; a++) {
			for (int b = 0; b < stationHeight; b++) {
				if (roomType[a, b] == (int)room.Unreserved) {
					freeRow.Add(a);
					freeCol.Add(b);
				}
			}
		}
	}

	#endregion

	#region edge tiles
	/// <summary>
	/// Traces the outer boundary of the Unreserved region with a square-tracing walk: turn one way
	/// on an inside cell, the other way on an outside cell, then step, recording each inside cell
	/// that has a non-Unreserved neighbour. Cells holding rooms count as outside, so the calls
	/// groupRoom makes after rooms are placed trace the edge of what is still free.
	/// </summary>
	void findEdgeTiles() {
		int dir = 0;

		edgeRow.Clear();
		edgeCol.Clear();

		// Finds the start: the first row holding any Unreserved cell and its lowest such column.
		// The inner break leaves col on that cell, and the outer test then stops the row loop.
		for (row = 0; row < stationWidth - 1; row++) {
			for (col = 0; col < stationHeight - 1; col++) {
				if (roomType[row, col] == (int)room.Unreserved) {
					edgeRow.Add(row);
					edgeCol.Add(col);
					break;
				}
			}
			if (roomType[row, col] == (int)room.Unreserved) {
				break;
			}
		}

		// Starts facing direction 3 ((0 + 3) % 4), toward lower rows.
		dir = (dir + 3) % 4;

		// The start row is the first with any Unreserved cell, so row - 1 is outside the region;
		// the walk begins there.
		row--;

		// Ends when the walk returns to the start cell; the Count == 1 clause keeps it going if it
		// gets back there before recording a second cell.
		while (row != edgeRow[0] || col != edgeCol[0] || edgeCol.Count == 1) {
			// Inside cells turn the direction by three (a quarter turn one way), outside cells by
			// one (the other way).
			if (roomType[row,col] == (int)room.Unreserved) {
				// Reads all four neighbours with no bounds checks; the None border from trimExcess
				// keeps these indices inside the grid.
				if (roomType[row + 1, col] != (int)room.Unreserved || 
				roomType[row, col + 1] != (int)room.Unreserved ||
				roomType[row - 1, col] != (int)room.Unreserved ||
				roomType[row, col - 1] != (int)room.Unreserved) {
					
					edgeRow.Add(row);
					edgeCol.Add(col);
				}
				dir = (dir + 3) % 4;
			}
			else {
				if (roomType[row,col] != (int)room.Unreserved) {
					dir = (dir + 1) % 4;
				}
			}
			moveDirection(dir);
		}
		List<int> tempRow = new List<int>();
		List<int> tempCol = new List<int>();

		// tempRow and tempCol refer to the same lists as edgeRow and edgeCol. This loop therefore
		// compares the edge list with itself and leaves one copy of each coordinate the walk
		// visited more than once.
		tempCol = edgeCol;
		tempRow = edgeRow;

		for (int a = 0; a < tempCol.Count; a++) {
			for (int b = 0; b < edgeCol.Count; b++) {
				if (tempCol[a] == edgeCol[b] && tempRow[a] == edgeRow[b] && a != b) {
					edgeRow.RemoveAt(b);
					edgeCol.RemoveAt(b);
					// Steps b back so the entry that shifted into b after RemoveAt is compared
					// too.
					b--;
				}
			}
		}
	}
	#endregion
	
	#region movement
	/// <summary>
	/// Moves the shared cursor one cell: 0 is col + 1, 1 is row + 1, 2 is col - 1, 3 is row - 1;
	/// any other value leaves it in place. There is no bounds check, so callers test the target
	/// first with directionIsSafe or stay within the border.
	/// </summary>
	void moveDirection(int dir) {
		if (dir == 0) {
			col++;
		}

		if (dir == 1) {
			row++;
		}

		if (dir == 2) {
			col--;
		}

		if (dir == 3) {
			row--;
		}
	}
	#endregion

	#region landng
	/// <summary>
	/// Turns random edge cells into landing pads. Each pad may get a corridor cell beside it along
	/// one of its links, then a debrief cell on a linked free neighbour of the pad or that
	/// corridor. Afterwards it builds the corridor candidate list from the cells still free.
	/// </summary>
	void addLanding() {
		int holderLanding = numberLanding;
		// A count of 0 means automatic: one pad per twelve edge cells, rounded, at least one; 40
		// edge cells give 3.
		if (numberLanding == 0) {
			numberLanding = Mathf.RoundToInt( edgeCol.Count / 12f);
			if (numberLanding == 0) 
			{
				numberLanding = 1;
			}
		}
		// Never more pads than edge cells, so each pad takes a distinct one.
		if (numberLanding >= edgeCol.Count) {
			numberLanding = edgeCol.Count;
		}
		
		for (int a = 0; a < numberLanding; a++) {
			// Each chosen cell leaves the edge and free lists, so no later pad or room reuses it.
			int pickEdge = Random.Range(0, edgeCol.Count);
			row = edgeRow[pickEdge];
			col = edgeCol[pickEdge];
			roomType[row, col] = (int)room.Landing;
			edgeRow.RemoveAt(pickEdge);
			edgeCol.RemoveAt(pickEdge);
			removeCoords(ref freeRow, ref freeCol, row, col);

			// Random.Range with float bounds includes both ends, so a chance of 1 always tries for
			// a corridor.
			float chance = Random.Range(0f,1f);
			int attempts = 0;
			if (chance <= chanceForLandingCorridor) {
				findExits(row, col);

				// Picks a starting exit; int bounds exclude the upper limit, so the index runs 0
				// to exits.Length - 2, or is 0 for a single exit. Later attempts rotate through
				// the exits with % exits.Length.
				pickEdge = Random.Range(0,exits.Length - 1);

				while (roomType[row, col] != (int)room.Corridor && attempts <= exits.Length) {
					// The neighbour along this exit becomes a corridor if its link code is not N,
					// E, S or W and it is not already a landing pad or corridor. The cursor stays
					// on the new corridor cell, which ends the loop and makes the debrief search
					// below start from it.
					if (!directionIsSafe(exits[pickEdge],row,col,(int)connect.N, connections) && 
						!directionIsSafe(exits[pickEdge],row,col,(int)connect.E, connections) && 
						!directionIsSafe(exits[pickEdge],row,col,(int)connect.S, connections) && 
						!directionIsSafe(exits[pickEdge],row,col,(int)connect.W, connections) && 
						!directionIsSafe(exits[pickEdge], row, col, (int)room.Landing, roomType) &&
						!directionIsSafe(exits[pickEdge], row, col, (int)room.Corridor, roomType)) {

						moveDirection(exits[pickEdge]);
						roomType[row,col] = (int)room.Corridor;
						removeCoords(ref freeRow, ref freeCol, row, col);
					}
					else if ((directionIsSafe(exits[pickEdge],row,col,(int)connect.N, connections) || 
						directionIsSafe(exits[pickEdge],row,col,(int)connect.E, connections) || 
						directionIsSafe(exits[pickEdge],row,col,(int)connect.S, connections) || 
						directionIsSafe(exits[pickEdge],row,col,(int)connect.W, connections)) && 
						!directionIsSafe(exits[pickEdge],row,col,(int)room.Landing, roomType)) {

						// A dead-end neighbour that is not a landing pad becomes a cargo cell
						// instead; the cursor steps back onto the pad and the next exit is tried.
						moveDirection(exits[pickEdge]);
						roomType[row,col] = (int)room.Cargo;
						removeCoords(ref freeRow, ref freeCol, row, col);
						moveDirection((exits[pickEdge] + 2) % 4);

						pickEdge = (pickEdge + 1) % exits.Length;
					}
					else {
						pickEdge = (pickEdge + 1) % exits.Length;
					}
					// Attempts stop after exits.Length + 1 tries, so a pad with no suitable
					// neighbour ends without a corridor.
					attempts++;
				}
			}
			// The debrief search reads the exits of the cell the cursor is on: the pad, or the
			// corridor cell just placed.
			findExits(row, col);
			pickEdge = Random.Range(0,exits.Length - 1);
			attempts = 0;

			// Moves into the first linked Unreserved neighbour found and marks it debrief; the
			// loop ends as soon as the cursor sits on it, or after exits.Length + 1 tries.
			while (roomType[row, col] != (int)room.Debrief && attempts <= exits.Length) {
				if (directionIsSafe(exits[pickEdge],row,col,(int)room.Unreserved, roomType)) {
					moveDirection(exits[pickEdge]);
					roomType[row,col] = (int)room.Debrief;
					removeCoords(ref freeRow, ref freeCol, row, col);
				}
				else {
					pickEdge = (pickEdge + 1) % exits.Length;
				}
				attempts++;
			}
		}

		// Restores the slider value so the automatic count worked out above does not replace the
		// setting.
		numberLanding = holderLanding;

		// Candidates are free cells whose link code is not a single side; since corridorFill
		// linked every free cell, these are cells with two or more links.
		for (int f = 0; f < freeCol.Count; f++) {
			if (connections[freeRow[f], freeCol[f]] != (int)connect.N && 
			connections[freeRow[f], freeCol[f]] != (int)connect.E && 
			connections[freeRow[f], freeCol[f]] != (int)connect.S && 
			connections[freeRow[f], freeCol[f]] != (int)connect.W) 
			{
				posCorRow.Add(freeRow[f]);
				posCorCol.Add(freeCol[f]);
			}
		}
	}

	#endregion
	
	#region remove coords

	/// <summary>
	/// Drops a coordinate pair from two parallel lists by matching both values at the same index;
	/// the free lists built here hold each cell once.
	/// </summary>
	void removeCoords(ref List<int> mapRow, ref List<int> mapCol, int rowM, int colM) {
		for (int a = 0; a < mapRow.Count; a++) {
			if (mapRow[a] == rowM && mapCol[a] == colM) {
				mapRow.RemoveAt(a);
				mapCol.RemoveAt(a);
			}
		}
	}
	#endregion
	
	#region number determins
	
	/// <summary>
	/// Sizes everything addRooms places. Corridors are a share of the candidates, e.g. 50
	/// candidates at 0.4 give 20. If primaries plus corridors exceed the free cells, primary counts
	/// are cut one at a time. Secondaries then take a share of the cells left over and are split by
	/// weight.
	/// </summary>
	void setRoomNumbers() {
		numberCorridors = Mathf.FloorToInt(posCorCol.Count * percentCoridors); 
		totalPrimaryRooms = (numberOps + numberPowergen + numberLifesupport + 
		numberCargo + numberMedbay + numberQuarters + numberMess + numberCorridors);

		// Only primary counts are cut; corridors and landing pads stay as they are.
		if (freeCol.Count - totalPrimaryRooms < 0) {
			int leftOver = totalPrimaryRooms - freeCol.Count;
			int delCounter = 1;
			
			// Round robin on delCounter % 7 from 1: mess, medbay, quarters, cargo, power, life
			// support, ops, then mess again, skipping a type already at zero. With every count at
			// 1 and three cells too many, mess, medbay and quarters each lose one.
			while (leftOver > 0) {
				if (delCounter % 7 == 0) {
					// delete number ops
					if (numberOps > 0) {
						numberOps--;
						leftOver--;
					}
					else {
						delCounter++;
					}
				}
				if (delCounter % 7 == 5) {
					// delete number powergen
					if (numberPowergen > 0) {
						numberPowergen--;
						leftOver--;
					}
					else {
						delCounter++;
					}
				}
				if (delCounter % 7 == 6) {
					// delete number lifesupport
					if (numberLifesupport > 0) {
						numberLifesupport--;
						leftOver--;
					}
					else {
						delCounter++;
					}
				}
				if (delCounter % 7 == 4) {
					// delete number cargo
					if (numberCargo > 0) {
						numberCargo--;
						leftOver--;
					}
					else {
						delCounter++;
					}
				}
				if (delCounter % 7 == 2) {
					// delete number medbay
					if (numberMedbay > 0) {
						numberMedbay--;
						leftOver--;
					}
					else {
						delCounter++;
					}
				}
				if (delCounter % 7 == 3) {
					// delete numbers quarters
					if (numberQuarters > 0) {
						numberQuarters--;
						leftOver--;
					}
					else {
						delCounter++;
					}
				}
				if (delCounter % 7 == 1) {
					// delete numbers mess
					if (numberMess > 0) {
						numberMess--;
						leftOver--;
					}
					else {
						delCounter++;
					}
				}
				delCounter++;
			}
		}

		// totalPrimaryRooms keeps its value from before the cuts above, so when cuts happened the
		// difference here is negative and every secondary count ends at zero. Otherwise 30 spare
		// cells at 0.5 give 15 secondaries.
		numberSecondaries = Mathf.FloorToInt((freeCol.Count - totalPrimaryRooms) * percentSecondaries);
		totalWeight = armoryWeight + barWeight + barracksWeight + brigWeight + engineeringWeight + hydroponicsWeight + 
		lectureWeight + recRoomWeight + researchWeight + serverWeight + shoppingWeight;
		// Secondaries per unit of weight, e.g. 20 secondaries over a total weight of 11 give about
		// 1.82.
		float multiplier = numberSecondaries/totalWeight;

		// if there are 11 or more secondary rooms avaliable
		if (numberSecondaries >= 11) 
		{
			// Each type gets floor(weight * multiplier); with all weights 1 and 20 secondaries
			// that is 1 each, 11 in total, leaving 9.
			numberArmory = Mathf.FloorToInt(armoryWeight * multiplier);
			numberBar = Mathf.FloorToInt(barWeight * multiplier);
			numberBarracks = Mathf.FloorToInt(barracksWeight * multiplier);
			numberBrig = Mathf.FloorToInt(brigWeight * multiplier);
			numberEnginerring = Mathf.FloorToInt(engineeringWeight * multiplier);
			numberHydroponics = Mathf.FloorToInt(hydroponicsWeight * multiplier);
			numberLecture = Mathf.FloorToInt(lectureWeight * multiplier);
			numberRecRoom = Mathf.FloorToInt(recRoomWeight * multiplier);
			numberResearch = Mathf.FloorToInt(researchWeight * multiplier);
			numberServer = Mathf.FloorToInt(serverWeight * multiplier);
			numberShops = Mathf.FloorToInt(shoppingWeight * multiplier);
			int leftOver = numberSecondaries - (numberArmory + numberBar + numberBarracks + numberBrig + numberEnginerring + 
			numberHydroponics + numberLecture + numberRecRoom + numberResearch + numberServer + numberShops);

			// Each of the 11 floors loses less than one, so the remainder stays below 11 and fits
			// the one-per-type handout in fixed order: in the example armory through research get
			// 2 while servers and shops stay at 1. A type with weight 0 can still receive one
			// here.
			if (leftOver > 0) 
			{
				for (int a = 0; a < leftOver; a++) {
					if (a == 0) {
						numberArmory++;
					}
					if (a == 1) {
						numberBar++;
					}
					if (a == 2) {
						numberBarracks++;
					}
					if (a == 3) {
						numberBrig++;
					}
					if (a == 4) {
						numberEnginerring++;
					}
					if (a == 5) {
						numberHydroponics++;
					}
					if (a == 6) {
						numberLecture++;
					}
					if (a == 7) {
						numberRecRoom++;
					}
					if (a == 8) {
						numberResearch++;
					}
					if (a == 9) {
						numberServer++;
					}
					if (a == 10) {
						numberShops++;
					}
				}
			}
		}
		// if there are 0 - 11 secondary rooms avaliable
		else if (numberSecondaries < 11 && numberSecondaries > 0) 
		{
			numberArmory = 0;
			numberBar = 0;
			numberBarracks = 0;
			numberBrig = 0;
			numberEnginerring = 0;
			numberHydroponics = 0;
			numberLecture = 0;
			numberRecRoom = 0;
			numberResearch = 0;
			numberServer = 0;
			numberShops = 0;

			// With 1 to 10 secondaries the weights are ignored: the first numberSecondaries types
			// in fixed order get one each, so 4 gives one armory, bar, barracks and brig.
			for (int a = 0; a < numberSecondaries; a++) {
				if (a == 0) {
					numberArmory = 1;
				}
				if (a == 1) {
					numberBar = 1;
				}
				if (a == 2) {
					numberBarracks = 1;
				}
				if (a == 3) {
					numberBrig = 1;
				}
				if (a == 4) {
					numberEnginerring = 1;
				}
				if (a == 5) {
					numberHydroponics = 1;
				}
				if (a == 6) {
					numberLecture = 1;
				}
				if (a == 7) {
					numberRecRoom = 1;
				}
				if (a == 8) {
					numberResearch = 1;
				}
				if (a == 9) {
					numberServer = 1;
				}
				if (a == 10) {
					numberShops = 1;
				}
			}
		}

		// if there are 0 secondary rooms
		else if (numberSecondaries <= 0) 
		{
			numberArmory = 0;
			numberBar = 0;
			numberBarracks = 0;
			numberBrig = 0;
			numberEnginerring = 0;
			numberHydroponics = 0;
			numberLecture = 0;
			numberRecRoom = 0;
			numberResearch = 0;
			numberServer = 0;
			numberShops = 0;
		}
	}
	
	#endregion

	#region grouping rooms

	/// <summary>
	/// Places roomNumbers cells of roomName as a cluster: it seeds on an edge cell, queues the
	/// seed's Unreserved neighbours and fills from that queue, front or back as moveToPos picks per
	/// seed. When the queue runs dry and more cells are needed, it seeds again from the first
	/// placed cell with a free neighbour, or on a new edge cell, starting a separate cluster. A
	/// count of 0 places nothing.
	/// </summary>
	void groupRoom(int roomName, int roomNumbers) {
		int edgePick, moveToPos = Random.Range(0,2);
		int counter = 0;
		
		List<int> testRow = new List<int>();
		List<int> testCol = new List<int>();
		List<int> placedRow = new List<int>();
		List<int> placedCol = new List<int>();

		while (counter < roomNumbers) 
		{
			if (counter == 0) 
			{
				// findEdgeTiles runs again so the seed comes from the edge of what is free now,
				// after earlier rooms; it also moves the cursor, which is set just below.
				findEdgeTiles();
				edgePick = Random.Range(0, edgeCol.Count);
				moveToPos = Random.Range(0,2);
				row = edgeRow[edgePick];
				col = edgeCol[edgePick];
				roomType[row, col] = roomName;
				removeCoords(ref freeRow, ref freeCol, row, col);
				placedRow.Add(row);
				placedCol.Add(col);
				counter++;
			}
			else if (counter > 0 && testCol.Count == 0) 
			{
				// Checks placed cells in placement order and each one's neighbours in order N, E,
				// S, W; the first Unreserved neighbour found becomes the next seed.
				bool validPlace = false;
				for (int i = 0; i < placedRow.Count; i++) 
				{
					if (directionIsSafe(0, placedRow[i], placedCol[i], (int)room.Unreserved, roomType)) 
					{
						row = placedRow[i];
						col = placedCol[i] + 1;
						validPlace = true;
						break;
					}
					if (directionIsSafe(1, placedRow[i], placedCol[i], (int)room.Unreserved, roomType)) 
					{
						row = placedRow[i] + 1;
						col = placedCol[i];
						validPlace = true;
						break;
					}
					if (directionIsSafe(2, placedRow[i], placedCol[i], (int)room.Unreserved, roomType)) 
					{
						row = placedRow[i];
						col = placedCol[i] - 1;
						validPlace = true;
						break;
					}
					if (directionIsSafe(3, placedRow[i], placedCol[i], (int)room.Unreserved, roomType)) 
					{
						row = placedRow[i] - 1;
						col = placedCol[i];
						validPlace = true;
						break;
					}

				}
				// No placed cell has a free neighbour, so a fresh edge cell is used and the room
				// type continues elsewhere.
				if (!validPlace) 
				{
					findEdgeTiles();
					edgePick = Random.Range(0, edgeCol.Count);
					row = edgeRow[edgePick];
					col = edgeCol[edgePick];
				}
				moveToPos = Random.Range(0,2);
				roomType[row, col] = roomName;
				removeCoords(ref freeRow, ref freeCol, row, col);
				placedRow.Add(row);
				placedCol.Add(col);
				counter++;
			}
			// Queues only the free neighbours of the seed; cells taken from the queue below do not
			// queue their own neighbours, so growth past them waits for the next seed scan.
			if (directionIsSafe(0, row, col, (int)room.Unreserved, roomType)) {
				testRow.Add(row);
				testCol.Add(col + 1);
			}
			if (directionIsSafe(1, row, col, (int)room.Unreserved, roomType)) {
				testRow.Add(row + 1);
				testCol.Add(col);
			}
			if (directionIsSafe(2, row, col,(int)room.Unreserved, roomType)) {
				testRow.Add(row);
				testCol.Add(col - 1);
			}
			if (directionIsSafe(3, row, col, (int)room.Unreserved, roomType)) {
				testRow.Add(row - 1);
				testCol.Add(col);
			}


			// Takes queued cells until the queue is empty or the count is met.
			while (testCol.Count > 0 && counter < roomNumbers) {
				// moveToPos 0 takes the oldest queued cell, 1 the newest.
				if (moveToPos == 0) 
				{
					roomType[testRow[0], testCol[0]] = roomName;
					removeCoords(ref freeRow, ref freeCol, testRow[0], testCol[0]);
					placedRow.Add(testRow[0]);
					placedCol.Add(testCol[0]);
					testRow.RemoveAt(0);
					testCol.RemoveAt(0);
					counter++;
				}
				else if (moveToPos == 1) 
				{
					roomType[testRow[testRow.Count - 1], testCol[testCol.Count - 1]] = roomName;
					removeCoords(ref freeRow, ref freeCol, testRow[testRow.Count - 1], testCol[testCol.Count - 1]);
					placedRow.Add(testRow[testRow.Count -1 ]);
					placedCol.Add(testCol[testCol.Count -1 ]);
					testRow.RemoveAt(testRow.Count - 1);
					testCol.RemoveAt(testCol.Count - 1);
					counter++;
				}
			}
		}
	}
	#endregion
	
	#region add rooms
	/// <summary>
	/// Places corridors first, then every grouped room type (secondary types, then primary), then
	/// every ungrouped type at random free cells, so all clusters grow before any scattered room
	/// takes cells out of the free area.
	/// </summary>
	void addRooms() {
		// Corridor cells come from posCorRow/posCorCol, whose cells all have two or more links, so
		// no corridor cell is a dead end of the tree.
		addCorridorByNumber((int)room.Corridor, numberCorridors);

		if (groupArmory.isOn) 
		{
			groupRoom((int)room.Armory, numberArmory);
		}

		if (groupBar.isOn) 
		{
			groupRoom((int)room.Bar, numberBar);
		}

		if (groupBarracks.isOn) 
		{
			groupRoom((int)room.Barracks, numberBarracks);
		}

		if (groupBrig.isOn) 
		{
			groupRoom((int)room.Brig, numberBrig);
		}

		if (groupEngineering.isOn) 
		{
			groupRoom((int)room.Engineering, numberEnginerring);
		}

		if (groupHydroponics.isOn) 
		{
			groupRoom((int)room.Hydroponics, numberHydroponics);
		}

		if (groupLecturehall.isOn) 
		{
			groupRoom((int)room.Lecture, numberLecture);
		}

		if (groupRecroom.isOn) 
		{
			groupRoom((int)room.Recroom, numberRecRoom);
		}

		if (groupResearch.isOn) 
		{
			groupRoom((int)room.Research, numberResearch);
		}

		if (groupServers.isOn) 
		{
			groupRoom((int)room.Servers, numberServer);
		}

		if (groupShops.isOn) 
		{
			groupRoom((int)room.Shops, numberShops);
		}

		if (groupOps.isOn) 
		{
			groupRoom((int)room.Ops, numberOps);
		}

		if (groupPower.isOn) 
		{
			groupRoom((int)room.Power, numberPowergen);
		}
		
		if (groupCargo.isOn) 
		{
			groupRoom((int)room.Cargo, numberCargo);
		}

		if (groupMedbay.isOn) 
		{
			groupRoom((int)room.Med, numberMedbay);
		}
		if (groupQuarters.isOn) 
		{
			groupRoom((int)room.Liv, numberQuarters);
		}

		if (groupMesshall.isOn) 
		{
			groupRoom((int)room.Mess, numberMess);
		}

		if (groupLifesupport.isOn) 
		{
			groupRoom((int)room.Life, numberLifesupport);
		}

		if (!groupArmory.isOn) 
		{
			addRoomByNumber((int)room.Armory, numberArmory);
		}
		if (!groupBar.isOn) 
		{
			addRoomByNumber((int)room.Bar, numberBar);
		}
		if (!groupBarracks.isOn) 
		{
			addRoomByNumber((int)room.Barracks, numberBarracks);
		}
		if (!groupBrig.isOn) 
		{
			addRoomByNumber((int)room.Brig, numberBrig);
		}
		if (!groupEngineering.isOn) 
		{
			addRoomByNumber((int)room.Engineering, numberEnginerring);
		}
		if (!groupHydroponics.isOn) 
		{
			addRoomByNumber((int)room.Hydroponics, numberHydroponics);
		}
		if (!groupLecturehall.isOn) 
		{
			addRoomByNumber((int)room.Lecture, numberLecture);
		}
		if (!groupRecroom.isOn) 
		{
			addRoomByNumber((int)room.Recroom, numberRecRoom);
		}
		if (!groupResearch.isOn) 
		{
			addRoomByNumber((int)room.Research, numberResearch);
		}
		if (!groupServers.isOn) 
		{
			addRoomByNumber((int)room.Servers, numberServer);
		}
		if (!groupShops.isOn) 
		{
			addRoomByNumber((int)room.Shops, numberShops);
		}
		if (!groupOps.isOn) 
		{
			addRoomByNumber((int)room.Ops, numberOps);
		}
		if (!groupPower.isOn) 
		{
			addRoomByNumber((int)room.Power, numberPowergen);
		}
		if (!groupCargo.isOn) 
		{
			addRoomByNumber((int)room.Cargo, numberCargo);
		}
		if (!groupMedbay.isOn) 
		{
			addRoomByNumber((int)room.Med, numberMedbay);
		}
		if (!groupQuarters.isOn) 
		{
			addRoomByNumber((int)room.Liv, numberQuarters);
		}
		if (!groupMesshall.isOn) 
		{
			addRoomByNumber((int)room.Mess, numberMess);
		}
		if (!groupLifesupport.isOn) 
		{
			addRoomByNumber((int)room.Life, numberLifesupport);
		}
	}

	/// <summary>
	/// For each corridor wanted while candidates remain, draws random candidates until one is still
	/// Unreserved, marks it, and removes it from the candidate and free lists.
	/// </summary>
	void addCorridorByNumber(int roomToAdd, int numberOfRooms) {
		int rNum;
		bool valid = false;
		if (numberOfRooms > 0) 
		{
			for (int a = 0; a < numberOfRooms; a++) 
			{
				if (posCorCol.Count > 0) 
				{
					valid = false;
					while (valid != true) 
					{
						rNum = Random.Range(0, posCorCol.Count);
						row = posCorRow[rNum];
						col = posCorCol[rNum];
						// This runs first in addRooms, so a candidate not yet chosen here is still
						// Unreserved.
						if (roomType[row,col] == (int)room.Unreserved) {
							roomType[row,col] = roomToAdd;
							posCorRow.RemoveAt(rNum);
							posCorCol.RemoveAt(rNum);

							// Keeps the free list in step, so addRoomByNumber and groupRoom do not
							// pick a corridor cell.
							for (int f = 0; f < freeCol.Count; f++) {
								if (freeRow[f] == row && freeCol[f] == col) {
									freeRow.RemoveAt(f);
									freeCol.RemoveAt(f);
								}
							}

							valid = true;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Places numberOfRooms cells of one type on random free cells, removing each from the free
	/// list by index; it places fewer if the free list runs out.
	/// </summary>
	void addRoomByNumber(int roomToAdd, int numberOfRooms) {
		int rNum;
		bool valid = false;
		if (numberOfRooms > 0) 
		{
			for (int a = 0; a < numberOfRooms; a++) 
			{
				if (freeCol.Count > 0) 
				{
					valid = false;
					while (valid != true) 
					{
						rNum = Random.Range(0, freeCol.Count);
						row = freeRow[rNum];
						col = freeCol[rNum];
						// The free list is kept in step with roomType, so the first draw normally
						// succeeds.
						if (roomType[row,col] == (int)room.Unreserved) {
							roomType[row,col] = roomToAdd;

							freeRow.RemoveAt(rNum);
							freeCol.RemoveAt(rNum);

							valid = true;
						}
					}
				}
			}
		}
	}

	#endregion
	
	#region extra functions

	/// <summary>
	/// Adds side dir (0 N, 1 E, 2 S, 3 W) to a cell's link code through an explicit table, e.g. EW
	/// plus 0 gives WNE and ESW plus 0 gives NESW. A side already present, or a dir outside 0 to 3,
	/// leaves the code unchanged.
	/// </summary>
	void addExit(int row, int col, int dir) {
		if (dir == 0) {
			if (connections[row,col] == (int)connect.Empty) {
				connections[row,col] = (int)connect.N;
			}
			else if (connections[row,col] == (int)connect.E) {
				connections[row,col] = (int)connect.NE;
			}
			else if (connections[row,col] == (int)connect.S) {
				connections[row,col] = (int)connect.NS;
			}
			else if (connections[row,col] == (int)connect.W) {
				connections[row,col] = (int)connect.NW;
			}
			else if (connections[row,col] == (int)connect.EW) {
				connections[row,col] = (int)connect.WNE;
			}
			else if (connections[row,col] == (int)connect.SE) {
				connections[row,col] = (int)connect.NES;
			}
			else if (connections[row,col] == (int)connect.SW) {
				connections[row,col] = (int)connect.SWN;
			}
			else if (connections[row,col] == (int)connect.ESW) {
				connections[row,col] = (int)connect.NESW;
			}
		}
		if (dir == 1) {
			if (connections[row,col] == (int)connect.Empty) {
				connections[row,col] = (int)connect.E;
			}
			else if (connections[row,col] == (int)connect.N) {
				connections[row,col] = (int)connect.NE;
			}
			else if (connections[row,col] == (int)connect.S) {
				connections[row,col] = (int)connect.SE;
			}
			else if (connections[row,col] == (int)connect.W) {
				connections[row,col] = (int)connect.EW;
			}
			else if (connections[row,col] == (int)connect.NW) {
				connections[row,col] = (int)connect.WNE;
			}
			else if (connections[row,col] == (int)connect.SW) {
				connections[row,col] = (int)connect.ESW;
			}
			else if (connections[row,col] == (int)connect.NS) {
				connections[row,col] = (int)connect.NES;
			}
			else if (connections[row,col] == (int)connect.SWN) {
				connections[row,col] = (int)connect.NESW;
			}
		}
		if (dir == 2) {
			if (connections[row,col] == (int)connect.Empty) {
				connections[row,col] = (int)connect.S;
			}
			else if (connections[row,col] == (int)connect.N) {
				connections[row,col] = (int)connect.NS;
			}
			else if (connections[row,col] == (int)connect.E) {
				connections[row,col] = (int)connect.SE;
			}
			else if (connections[row,col] == (int)connect.W) {
				connections[row,col] = (int)connect.SW;
			}
			else if (connections[row,col] == (int)connect.NE) {
				connections[row,col] = (int)connect.NES;
			}
			else if (connections[row,col] == (int)connect.NW) {
				connections[row,col] = (int)connect.SWN;
			}
			else if (connections[row,col] == (int)connect.EW) {
				connections[row,col] = (int)connect.ESW;
			}
			else if (connections[row,col] == (int)connect.WNE) {
				connections[row,col] = (int)connect.NESW;
			}
		}
		if (dir == 3) {
			if (connections[row,col] == (int)connect.Empty) {
				connections[row,col] = (int)connect.W;
			}
			else if (connections[row,col] == (int)connect.N) {
				connections[row,col] = (int)connect.NW;
			}
			else if (connections[row,col] == (int)connect.E) {
				connections[row,col] = (int)connect.EW;
			}
			else if (connections[row,col] == (int)connect.S) {
				connections[row,col] = (int)connect.SW;
			}
			else if (connections[row,col] == (int)connect.SE) {
				connections[row,col] = (int)connect.ESW;
			}
			else if (connections[row,col] == (int)connect.NE) {
				connections[row,col] = (int)connect.WNE;
			}
			else if (connections[row,col] == (int)connect.NS) {
				connections[row,col] = (int)connect.SWN;
			}
			else if (connections[row,col] == (int)connect.NES) {
				connections[row,col] = (int)connect.NESW;
			}
		}
	}
	
	/// <summary>
	/// True only when the neighbour in direction dir lies inside the grid and holds roomname in
	/// checkType. Used on both roomType and connections, so roomname is a room or link value
	/// matching the grid passed. Bounds come from stationWidth and stationHeight, so the grid must
	/// have the current size.
	/// </summary>
	bool directionIsSafe(int dir, int row, int col, int roomname, int[,] checkType) {
		if (dir == 0 && col + 1< stationHeight) 
		{
			if (checkType[row, col + 1] == roomname) {
				return true;
			} else {
				return false;
			}
		}
		else if (dir == 1 && row + 1 < stationWidth) 
		{
			if (checkType[row + 1, col] == roomname) {
				return true;
			} else {
				return false;
			}
		}
		else if (dir == 2 && col > 0) 
		{
			if (checkType[row, col - 1] == roomname) {
				return true;
			} else {
				return false;
			}
		}
		else if (dir == 3 && row > 0) 
		{
			if (checkType[row - 1, col] == roomname) {
				return true;
			} else {
				return false;
			}
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// Lists the direction codes of a cell's open sides, e.g. NES gives {0, 1, 2}; SWN's array
	/// starts at 2, so exits is not always ascending.
	/// </summary>
	void findExits(int row, int col) {
		if (connections[row, col] == (int)connect.N) {
			exits = new int[1]{0};
		}
		if (connections[row, col] == (int)connect.E) {
			exits = new int[1]{1};
		}
		if (connections[row, col] == (int)connect.S) {
			exits = new int[1]{2};
		}
		if (connections[row, col] == (int)connect.W) {
			exits = new int[1]{3};
		}
		if (connections[row, col] == (int)connect.NE) {
			exits = new int[2]{0, 1};
		}
		if (connections[row, col] == (int)connect.SE) {
			exits = new int[2]{1, 2};
		}
		if (connections[row, col] == (int)connect.SW) {
			exits = new int[2]{2, 3};
		}
		if (connections[row, col] == (int)connect.NW) {
			exits = new int[2]{0, 3};
		}
		if (connections[row, col] == (int)connect.NS) {
			exits = new int[2]{0, 2};
		}
		if (connections[row, col] == (int)connect.EW) {
			exits = new int[2]{1, 3};
		}
		if (connections[row, col] == (int)connect.WNE) {
			exits = new int[3]{0, 1, 3};
		}
		if (connections[row, col] == (int)connect.NES) {
			exits = new int[3]{0, 1, 2};
		}
		if (connections[row, col] == (int)connect.ESW) {
			exits = new int[3]{1, 2, 3};
		}
		if (connections[row, col] == (int)connect.SWN) {
			exits = new int[3]{2, 3, 0};
		}
		if (connections[row, col] == (int)connect.NESW) {
			exits = new int[4]{0, 1, 2, 3};
		}
	}
	#endregion

	#endregion

	#region Render Textures

	#region texture rendering

	/// <summary>
	/// Copies one texel of the tile sprite's texture into the output array. GetPixel reads the
	/// whole texture, not the sprite's rect, at (tileRow, tileCol) and needs the texture to be
	/// readable. Above resolution 1 it writes a 2x2 block: at pixelIndex * resMultiplier, the pixel
	/// to its right, and the same two one output row higher.
	/// </summary>
	void placePixel(ref Color[] pixelArray, int pixelIndex, Sprite tileTexture, int tileRow, int tileCol) {
		if (resMultiplier == 1) 
		{
			pixelArray[pixelIndex] = tileTexture.texture.GetPixel(tileRow, tileCol);
		}
		else if (resMultiplier > 1) 
		{
			pixelArray[pixelIndex * resMultiplier] = tileTexture.texture.GetPixel(tileRow, tileCol);
			pixelArray[pixelIndex * resMultiplier + 1] = tileTexture.texture.GetPixel(tileRow, tileCol);
			// One output row holds stationWidth * 128 * resMultiplier pixels; with 2 cells across
			// at resolution 2 that is 512, so source index 3 fills 6, 7, 518 and 519.
			pixelArray[pixelIndex * resMultiplier + stationWidth * 128 * resMultiplier] = tileTexture.texture.GetPixel(tileRow, tileCol);
			pixelArray[pixelIndex * resMultiplier + stationWidth * 128 * resMultiplier + 1] = tileTexture.texture.GetPixel(tileRow, tileCol);
		}
	}

	/// <summary>
	/// Creates one sprite object under parentGameObject at tilePos, using layer both as the Unity
	/// layer and for depth.
	/// </summary>
	void placeSprite(Vector3 tilePos, Sprite tileSprite, int layer) {
		GameObject spriteHolder = new GameObject();

		spriteHolder.transform.parent = parentGameObject.transform;
		// Depth is (z - layer) / 10, so with z 0 layers 10, 11 and 12 sit at -1.0, -1.1 and -1.2:
		// room art nearest the camera that manageCamera places at z = -10, then walls, then
		// floors.
		spriteHolder.transform.position = new Vector3(tilePos.x, tilePos.y, (tilePos.z - layer)/10f);
		spriteHolder.AddComponent<SpriteRenderer>();
		spriteHolder.GetComponent<SpriteRenderer>().sprite = tileSprite;
		// The Sprites/Diffuse shader makes the sprites respond to scene lights.
		spriteHolder.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/Diffuse");
		spriteHolder.layer = layer;
	}

	/// <summary>
	/// Overload for room art: names the object "row,flipped col: sprite", with the column counted
	/// from the top (stationHeight - col - 1), and applies the cell's rotation code.
	/// </summary>
	void placeSprite(Vector3 tilePos, Sprite tileSprite, int layer, int rowS, int colS) {
		GameObject spriteHolder = new GameObject($"{rowS},{stationHeight - colS - 1}: {tileSprite.name}");

		spriteHolder.transform.parent = parentGameObject.transform;
		spriteHolder.transform.position = new Vector3(tilePos.x, tilePos.y, (tilePos.z - layer)/10f);
		spriteHolder.AddComponent<SpriteRenderer>();
		spriteHolder.GetComponent<SpriteRenderer>().sprite = tileSprite;
		spriteHolder.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/Diffuse");
		spriteHolder.layer = layer;

		// Non-None codes use a z rotation, a mirror through negative scale, or both. Positive z
		// rotation in Unity turns counter-clockwise, so NinetyCW uses 270 degrees and NinetyCCW
		// 90.
		if (roomRotations[rowS, colS] == (int)rotations.None) 
		{
			// no rotation
		}
		else if (roomRotations[rowS, colS] == (int)rotations.OneEighty) 
		{
			spriteHolder.transform.rotation = spriteHolder.transform.rotation * Quaternion.Euler(0, 0, 180f);
		}
		else if (roomRotations[rowS, colS] == (int)rotations.FlipH) 
		{
			spriteHolder.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		else if (roomRotations[rowS, colS] == (int)rotations.FlipV) 
		{
			spriteHolder.transform.localScale = new Vector3(1f, -1f, 1f);
		}
		else if (roomRotations[rowS, colS] == (int)rotations.FlipD) 
		{
			spriteHolder.transform.localScale = new Vector3(-1f, 1f, 1f);
			spriteHolder.transform.rotation = spriteHolder.transform.rotation * Quaternion.Euler(0, 0, 270f);
		}
		else if (roomRotations[rowS, colS] == (int)rotations.FlipOD) 
		{
			spriteHolder.transform.localScale = new Vector3(1f, -1f, 1f);
			spriteHolder.transform.rotation = spriteHolder.transform.rotation * Quaternion.Euler(0, 0, 270f);
		}
		else if (roomRotations[rowS, colS] == (int)rotations.NinetyCW) 
		{
			spriteHolder.transform.rotation = spriteHolder.transform.rotation * Quaternion.Euler(0, 0, 270f);
		}
		else if (roomRotations[rowS, colS] == (int)rotations.NinetyCCW) 
		{
			spriteHolder.transform.rotation = spriteHolder.transform.rotation * Quaternion.Euler(0, 0, 90f);
		}
	}
	
	#endregion
	
	#region quad renderer
	/// <summary>
	/// Spawns sprites for the whole grid in one frame: floors on layer 10, corridor walls or doors
	/// on 11 and room art on 12. Row maps to x and column to y, 1.28 units per cell. It re-enables
	/// the create button and then yields once.
	/// </summary>
	IEnumerator quadRend() {
		Vector3 placeHere = new Vector3(0,0,0);
		// Centres the grid on the origin: for width 12 the first cell sits at x = -(11 * 1.28) / 2
		// = -7.04 and the last at +7.04.
		placeHere = new Vector3(placeHere.x - ((stationWidth-1) * 1.28f)/2, placeHere.y - ((stationHeight-1) * 1.28f)/2, placeHere.z);
		// Local row and col hide the cursor fields, so this coroutine leaves the shared cursor
		// alone.
		int row = 0;
		for (int col = 0; col < stationHeight; col++) {
			for (row = 0; row < stationWidth; row++) {
				// Every non-None cell that is not a corridor gets the plain floor, landing pads
				// and still-free cells included; corridors pick a floor by link code.
				if (roomType[row,col] != (int)room.None && roomType[row,col] != (int)room.Corridor) {
					placeSprite(placeHere, baseSprites[0], 10);
				} 
				else if (roomType[row,col] == (int)room.Corridor) {
					if (connections[row,col] == (int)connect.NESW) {
						placeSprite(placeHere, corridorFloorNESW, 10);
					}
					if (connections[row,col] == (int)connect.NS) {
						placeSprite(placeHere, corridorFloorNS, 10);
					}
					if (connections[row,col] == (int)connect.EW) {
						placeSprite(placeHere, corridorFloorEW, 10);
					}
					if (connections[row,col] == (int)connect.NE) {
						placeSprite(placeHere, corridorFloorNE, 10);
					}
					if (connections[row,col] == (int)connect.NW) {
						placeSprite(placeHere, corridorFloorNW, 10);
					}
					if (connections[row,col] == (int)connect.SE) {
						placeSprite(placeHere, corridorFloorSE, 10);
					}
					if (connections[row,col] == (int)connect.SW) {
						placeSprite(placeHere, corridorFloorSW, 10);
					}
					if (connections[row,col] == (int)connect.WNE) {
						placeSprite(placeHere, corridorFloorWNE, 10);
					}
					if (connections[row,col] == (int)connect.NES) {
						placeSprite(placeHere, corridorFloorNES, 10);
					}
					if (connections[row,col] == (int)connect.ESW) {
						placeSprite(placeHere, corridorFloorESW, 10);
					}
					if (connections[row,col] == (int)connect.SWN) {
						placeSprite(placeHere, corridorFloorSWN, 10);
					}
				}
					
				// Corridor cells get corridor walls; other cells except landing pads get door
				// overlays for their links, so rooms show doors on the sides they are linked on.
				if (roomType[row,col] != (int)room.None) {
					if (roomType[row,col] == (int)room.Corridor && roomType[row,col] != (int)room.Landing) {
						if (connections[row,col] == (int)connect.NESW) {
							placeSprite(placeHere, corridorWallNESW, 11);
						}
						if (connections[row,col] == (int)connect.NS) {
							placeSprite(placeHere, corridorWallNS, 11);
						}
						if (connections[row,col] == (int)connect.EW) {
							placeSprite(placeHere, corridorWallEW, 11);
						}
						if (connections[row,col] == (int)connect.NE) {
							placeSprite(placeHere, corridorWallNE, 11);
						}
						if (connections[row,col] == (int)connect.NW) {
							placeSprite(placeHere, corridorWallNW, 11);
						}
						if (connections[row,col] == (int)connect.SE) {
							placeSprite(placeHere, corridorWallSE, 11);
						}
						if (connections[row,col] == (int)connect.SW) {
							placeSprite(placeHere, corridorWallSW, 11);
						}
						if (connections[row,col] == (int)connect.WNE) {
							placeSprite(placeHere, corridorWallWNE, 11);
						}
						if (connections[row,col] == (int)connect.NES) {
							placeSprite(placeHere, corridorWallNES, 11);
						}
						if (connections[row,col] == (int)connect.ESW) {
							placeSprite(placeHere, corridorWallESW, 11);
						}
						if (connections[row,col] == (int)connect.SWN) {
							placeSprite(placeHere, corridorWallSWN, 11);
						}
					}
					else if (roomType[row,col] != (int)room.Corridor && roomType[row,col] != (int)room.Landing) {
						if (connections[row,col] == (int)connect.NESW) {
							placeSprite(placeHere, doorsNESW, 11);
						}
						if (connections[row,col] == (int)connect.NS) {
							placeSprite(placeHere, doorsNS, 11);
						}
						if (connections[row,col] == (int)connect.EW) {
							placeSprite(placeHere, doorsEW, 11);
						}
						if (connections[row,col] == (int)connect.NE) {
							placeSprite(placeHere, doorsNE, 11);
						}
						if (connections[row,col] == (int)connect.NW) {
							placeSprite(placeHere, doorsNW, 11);
						}
						if (connections[row,col] == (int)connect.SE) {
							placeSprite(placeHere, doorsSE, 11);
						}
						if (connections[row,col] == (int)connect.SW) {
							placeSprite(placeHere, doorsSW, 11);
						}
						if (connections[row,col] == (int)connect.WNE) {
							placeSprite(placeHere, doorsWNE, 11);
						}
						if (connections[row,col] == (int)connect.NES) {
							placeSprite(placeHere, doorsNES, 11);
						}
						if (connections[row,col] == (int)connect.ESW) {
							placeSprite(placeHere, doorsESW, 11);
						}
						if (connections[row,col] == (int)connect.SWN) {
							placeSprite(placeHere, doorsSWN, 11);
						}

						
						// Single-side codes sit on dead-end cells of the tree and get one door.
						if (connections[row,col] == (int)connect.N) {
							placeSprite(placeHere, doorsN, 11);
						}
						if (connections[row,col] == (int)connect.E) {
							placeSprite(placeHere, doorsE, 11);
						}
						if (connections[row,col] == (int)connect.S) {
							placeSprite(placeHere, doorsS, 11);
						}
						if (connections[row,col] == (int)connect.W) {
							placeSprite(placeHere, doorsW, 11);
						}
					}
				}

				// Room art only; Unreserved, corridor and None cells draw nothing on this layer.
				if (roomType[row,col] == (int)room.Landing) {
					placeSprite(placeHere, landingPad, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Debrief) {
					placeSprite(placeHere, debfriefRoom, 12, row, col);
				}

				else if (roomType[row,col] == (int)room.Armory) {
					placeSprite(placeHere, armoryRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Bar) {
					placeSprite(placeHere, barRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Barracks) {
					placeSprite(placeHere, barracksRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Brig) {
					placeSprite(placeHere, brigRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Cargo) {
					placeSprite(placeHere, cargoBay, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Engineering) {
					placeSprite(placeHere, engineeringRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Hydroponics) {
					placeSprite(placeHere, arboretumRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Lecture) {
					placeSprite(placeHere, lectureRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Life) {
					placeSprite(placeHere, lifeSupportRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Liv) {
					placeSprite(placeHere, livingQuartersRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Med) {
					placeSprite(placeHere, medBay, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Mess) {
					placeSprite(placeHere, messHallRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Ops) {
					placeSprite(placeHere, opsRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Power) {
					placeSprite(placeHere, powerGenRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Recroom) {
					placeSprite(placeHere, recreationRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Research) {
					placeSprite(placeHere, researchRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Servers) {
					placeSprite(placeHere, serverRoom, 12, row, col);
				}
				else if (roomType[row,col] == (int)room.Shops) {
					placeSprite(placeHere, shopsRoom, 12, row, col);
				}
				// Each cell moves one 1.28-unit step along x.
				placeHere = new Vector3(placeHere.x + 1.28f, placeHere.y, placeHere.z);
			}
			// After a row of cells the loop's row equals stationWidth, so x steps back by the full
			// width and y moves up one cell.
			placeHere = new Vector3(placeHere.x - (1.28f * row), placeHere.y + 1.28f, placeHere.z);
		}
		createButton.interactable = true;
		yield return null;
	}
	#endregion
	
	#region bg tex rendering
	/// <summary>
	/// Bakes the same three layers into three PNG files, floor, walls and rooms, walking every
	/// source pixel in the order Texture2D.SetPixels expects: left to right, bottom row first. Only
	/// the room layer honours rotation codes. It yields every 16 pixel rows and updates the load
	/// bar, then writes the files and re-enables the save button.
	/// </summary>
	IEnumerator bgTexRend() {
		yield return new WaitForFixedUpdate();
		LoadBar.SetActive(true);
		int tileRow = 0;
		int tileCol = 0;
		
		// Each texture is 128 * resMultiplier pixels per cell side; a 20 x 20 grid at resolution 1
		// gives 2560 x 2560, about 6.5 million colours per array.
		Texture2D floorTex = new Texture2D(stationWidth * 128 * resMultiplier, stationHeight * 128 * resMultiplier, TextureFormat.ARGB32, false);
		Texture2D wallTex = new Texture2D(stationWidth * 128 * resMultiplier, stationHeight * 128 * resMultiplier, TextureFormat.ARGB32, false);
		Texture2D roomTex = new Texture2D(stationWidth * 128 * resMultiplier, stationHeight * 128 * resMultiplier, TextureFormat.ARGB32, false);
		Color[] floorArray = new Color[stationWidth * 128 * resMultiplier * stationHeight * 128 * resMultiplier];
		Color[] wallArray = new Color[stationWidth * 128 * resMultiplier * stationHeight * 128 * resMultiplier];
		Color[] roomArray = new Color[stationWidth * 128 * resMultiplier * stationHeight * 128 * resMultiplier];
		// Output index of the current source pixel; at resolution 1 it equals col * stationWidth *
		// 128 + row.
		int numberInArray = 0;

		int rowX = 0, colY = 0;
		for (int col = 0; col < stationHeight * 128; col++) 
		{
			for (int row = 0; row < stationWidth * 128; row++) 
			{
				// Integer division already floors, so tileRow and tileCol are cell indices, and
				// row % 128 and col % 128 the pixel inside the cell.
				tileRow = Mathf.FloorToInt(row / 128);
				tileCol = Mathf.FloorToInt(col / 128);

				// Maps the pixel inside the cell to the texel sampled for the room layer. NinetyCW
				// reads (127 - y, x), so local pixel (10, 0) samples (127, 10); OneEighty reads
				// (127 - x, 127 - y).
				if (roomRotations[tileRow, tileCol] == (int)rotations.None) 
				{
					rowX = row % 128;
					colY = col % 128;
				}
				else if (roomRotations[tileRow, tileCol] == (int)rotations.OneEighty) 
				{
					rowX = 127 - row % 128;
					colY = 127 - col % 128;
				}
				else if (roomRotations[tileRow, tileCol] == (int)rotations.FlipH) 
				{
					rowX = 127 - row % 128;
					colY = col % 128;
				}
				else if (roomRotations[tileRow, tileCol] == (int)rotations.FlipV) 
				{
					rowX = row % 128;
					colY = 127 - col % 128;
				}
				else if (roomRotations[tileRow, tileCol] == (int)rotations.NinetyCW) 
				{
					rowX = 127 - col % 128;
					colY = row % 128;
				}
				else if (roomRotations[tileRow, tileCol] == (int)rotations.NinetyCCW) 
				{
					rowX = col % 128;
					colY = 127 - row % 128;
				}
				else if (roomRotations[tileRow, tileCol] == (int)rotations.FlipD) 
				{
					rowX = col % 128;
					colY = row % 128;
				}
				else if (roomRotations[tileRow, tileCol] == (int)rotations.FlipOD) 
				{
					rowX = 127 - col % 128;
					colY = 127 - row % 128;
				}

				if (roomType[tileRow,tileCol] != (int)room.None && roomType[tileRow,tileCol] != (int)room.Corridor) 
				{
					// Floor and wall layers sample unrotated, so only room art turns.
					placePixel(ref floorArray, numberInArray, baseSprites[0], row % 128, col % 128);
				} 
				else if (roomType[tileRow,tileCol] == (int)room.Corridor) 
				{
					if (connections[tileRow,tileCol] == (int)connect.NESW) 
					{
						placePixel(ref floorArray, numberInArray, corridorFloorNESW, row % 128, col % 128);
					}
					else if (connections[tileRow,tileCol] == (int)connect.NS) 
					{
						placePixel(ref floorArray, numberInArray, corridorFloorNS, row % 128, col % 128);
					}
					else if (connections[tileRow,tileCol] == (int)connect.EW) 
					{
						placePixel(ref floorArray, numberInArray, corridorFloorEW, row % 128, col % 128);
					}
					else if (connections[tileRow,tileCol] == (int)connect.NE) 
					{
						placePixel(ref floorArray, numberInArray, corridorFloorNE, row % 128, col % 128);
					}
					else if (connections[tileRow,tileCol] == (int)connect.NW) 
					{
						placePixel(ref floorArray, numberInArray, corridorFloorNW, row % 128, col % 128);
					}
					else if (connections[tileRow,tileCol] == (int)connect.SE) 
					{
						placePixel(ref floorArray, numberInArray, corridorFloorSE, row % 128, col % 128);
					}
					else if (connections[tileRow,tileCol] == (int)connect.SW) 
					{
						placePixel(ref floorArray, numberInArray, corridorFloorSW, row % 128, col % 128);
					}
					else if (connections[tileRow,tileCol] == (int)connect.WNE) 
					{
						placePixel(ref floorArray, numberInArray, corridorFloorWNE, row % 128, col % 128);
					}
					else if (connections[tileRow,tileCol] == (int)connect.NES) 
					{
						placePixel(ref floorArray, numberInArray, corridorFloorNES, row % 128, col % 128);
					}
					else if (connections[tileRow,tileCol] == (int)connect.ESW) 
					{
						placePixel(ref floorArray, numberInArray, corridorFloorESW, row % 128, col % 128);
					}
					else if (connections[tileRow,tileCol] == (int)connect.SWN) 
					{
						placePixel(ref floorArray, numberInArray, corridorFloorSWN, row % 128, col % 128);
					}
				}
				// Same choice as quadRend's wall layer: corridor walls on corridors, doors on
				// other cells, nothing for landing pads.
				if (roomType[tileRow,tileCol] != (int)room.None) 
				{
					if (roomType[tileRow,tileCol] == (int)room.Corridor && roomType[tileRow,tileCol] != (int)room.Landing) 
					{
						if (connections[tileRow,tileCol] == (int)connect.NESW) 
						{
							placePixel(ref wallArray, numberInArray, corridorWallNESW, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.NS) 
						{
							placePixel(ref wallArray, numberInArray, corridorWallNS, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.EW) 
						{
							placePixel(ref wallArray, numberInArray, corridorWallEW, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.NE) 
						{
							placePixel(ref wallArray, numberInArray, corridorWallNE, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.NW) 
						{
							placePixel(ref wallArray, numberInArray, corridorWallNW, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.SE) 
						{
							placePixel(ref wallArray, numberInArray, corridorWallSE, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.SW) 
						{
							placePixel(ref wallArray, numberInArray, corridorWallSW, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.WNE) 
						{
							placePixel(ref wallArray, numberInArray, corridorWallWNE, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.NES) 
						{
							placePixel(ref wallArray, numberInArray, corridorWallNES, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.ESW) 
						{
							placePixel(ref wallArray, numberInArray, corridorWallESW, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.SWN) 
						{
							placePixel(ref wallArray, numberInArray, corridorWallSWN, row % 128, col % 128);
						}
					}
					else if (roomType[tileRow,tileCol] != (int)room.Corridor && roomType[tileRow,tileCol] != (int)room.Landing) 
					{
						if (connections[tileRow,tileCol] == (int)connect.NESW) 
						{
							placePixel(ref wallArray, numberInArray, doorsNESW, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.NS) 
						{
							placePixel(ref wallArray, numberInArray, doorsNS, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.EW) 
						{
							placePixel(ref wallArray, numberInArray, doorsEW, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.NE) 
						{
							placePixel(ref wallArray, numberInArray, doorsNE, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.NW) 
						{
							placePixel(ref wallArray, numberInArray, doorsNW, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.SE) 
						{
							placePixel(ref wallArray, numberInArray, doorsSE, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.SW) 
						{
							placePixel(ref wallArray, numberInArray, doorsSW, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.WNE) 
						{
							placePixel(ref wallArray, numberInArray, doorsWNE, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.NES) 
						{
							placePixel(ref wallArray, numberInArray, doorsNES, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.ESW) 
						{
							placePixel(ref wallArray, numberInArray, doorsESW, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.SWN) 
						{
							placePixel(ref wallArray, numberInArray, doorsSWN, row % 128, col % 128);
						}
						
						else if (connections[tileRow,tileCol] == (int)connect.N) 
						{
							placePixel(ref wallArray, numberInArray, doorsN, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.E) 
						{
							placePixel(ref wallArray, numberInArray, doorsE, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.S) 
						{
							placePixel(ref wallArray, numberInArray, doorsS, row % 128, col % 128);
						}
						else if (connections[tileRow,tileCol] == (int)connect.W) 
						{
							placePixel(ref wallArray, numberInArray, doorsW, row % 128, col % 128);
						}
					}
				}

				// Room art samples the rotated coordinates computed above.
				if (roomType[tileRow,tileCol] == (int)room.Landing) 
				{
					placePixel(ref roomArray, numberInArray, landingPad, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Debrief) 
				{
					placePixel(ref roomArray, numberInArray, debfriefRoom, rowX, colY);
				}

				else if (roomType[tileRow,tileCol] == (int)room.Armory) 
				{
					placePixel(ref roomArray, numberInArray, armoryRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Bar) 
				{
					placePixel(ref roomArray, numberInArray, barRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Barracks) 
				{
					placePixel(ref roomArray, numberInArray, barracksRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Brig) 
				{
					placePixel(ref roomArray, numberInArray, brigRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Cargo) 
				{
					placePixel(ref roomArray, numberInArray, cargoBay, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Engineering) 
				{
					placePixel(ref roomArray, numberInArray, engineeringRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Hydroponics) 
				{
					placePixel(ref roomArray, numberInArray, arboretumRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Lecture) 
				{
					placePixel(ref roomArray, numberInArray, lectureRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Life) 
				{
					placePixel(ref roomArray, numberInArray, lifeSupportRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Liv) 
				{
					placePixel(ref roomArray, numberInArray, livingQuartersRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Med) 
				{
					placePixel(ref roomArray, numberInArray, medBay, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Mess) 
				{
					placePixel(ref roomArray, numberInArray, messHallRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Ops) 
				{
					placePixel(ref roomArray, numberInArray, opsRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Power) 
				{
					placePixel(ref roomArray, numberInArray, powerGenRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Recroom) 
				{
					placePixel(ref roomArray, numberInArray, recreationRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Research) 
				{
					placePixel(ref roomArray, numberInArray, researchRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Servers) 
				{
					placePixel(ref roomArray, numberInArray, serverRoom, rowX, colY);
				}
				else if (roomType[tileRow,tileCol] == (int)room.Shops) 
				{
					placePixel(ref roomArray, numberInArray, shopsRoom, rowX, colY);
				}


				// Advances one source pixel; placePixel scales the index when resolution is above
				// 1.
				numberInArray++;
				
				loadProgress++;
				
			}
			// At resolution 2 each source row fills two output rows, so the index jumps past the
			// row placePixel already wrote: after width 2 at 256 pixels per row, 256 + 256 = 512,
			// which placePixel doubles to 1024, the start of output row 2.
			if (resMultiplier == 2) 
			{
				// create a skip at the end of every row
				numberInArray = numberInArray + stationWidth * 128 * (resMultiplier - 1);
			}
			// loading bar sizing
			if (col % 16 == 0) 
			{
				// Yields on every 16th pixel row, so the bake spreads over many frames and the
				// load bar can redraw.
				yield return null;
			}
			// Bar width is progress / total source pixels * 160 at height 30, so halfway gives 80.
			LoadBar.GetComponent<RectTransform>().sizeDelta = new Vector2((loadProgress/(stationHeight * 128 * stationWidth * 128) * 160), 30);
		}
		// Paths resolve to the folder above Application.dataPath; File.Delete does not fail when a
		// file is missing, so the first run works too.
		File.Delete(Application.dataPath + "/../floorTexture.png");
		File.Delete(Application.dataPath + "/../wallTexture.png");
		File.Delete(Application.dataPath + "/../roomTexture.png");
		// Each array fills its texture in the same bottom-row-first order it was written in.
		floorTex.SetPixels(floorArray);
		floorTex.Apply();
		wallTex.SetPixels(wallArray);
		wallTex.Apply();
		roomTex.SetPixels(roomArray);

		roomTex.Apply();
		byte[] bytesHolding = floorTex.EncodeToPNG();
		File.WriteAllBytes(Application.dataPath + "/../floorTexture.png", bytesHolding);
		bytesHolding = wallTex.EncodeToPNG();
		File.WriteAllBytes(Application.dataPath + "/../wallTexture.png", bytesHolding);
		bytesHolding = roomTex.EncodeToPNG();
		File.WriteAllBytes(Application.dataPath + "/../roomTexture.png", bytesHolding);
		// The save button becomes usable only after the three PNG files are written.
		savePNG.interactable = true;
		savePNGText.color = Color.black;
		savePNGText.text = "Save as .PNG";
		LoadBar.SetActive(false);
		LoadBar.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
	}
	#endregion

	#endregion
	
	#region audio generation

	/// <summary>
	/// Loops the background clip with a pitch that falls as area grows.
	/// </summary>
	void addAudio() {
		AudioSource audioGen = audioObject.GetComponent<AudioSource>();
		audioGen.clip = background;
		// ((625 - area) / 620) * 1.5 plus a random 0.5 to 1.25: area 5 gives 2.0 to 2.75, area 315
		// gives 1.25 to 2.0, area 625 gives 0.5 to 1.25, and larger areas push the first term
		// below zero.
		float pitch = ((625f - area) / (625f - 5f)) * 1.5f + Random.Range(0.5f, 1.25f);
		audioGen.pitch = pitch;
		audioGen.loop = true;
		audioGen.Play();
	}
	
	#endregion

	#region camera stuff
		
	/// <summary>
	/// Fits the orthographic camera to the larger grid side and passes the size and xBound/yBound
	/// values to BuildCameraMovement on the main camera.
	/// </summary>
	void manageCamera() {
		float maxCamSize = 1f;
		if (stationHeight >= stationWidth) {
			// Size is half of (cells + 1) * 1.28, the station's extent plus one cell: a 12 x 9
			// grid gives (13 * 1.28) / 2 = 8.32.
			maxCamSize = ((stationHeight * resMultiplier + 1) * 1.28f)/2f;
			mainCam.orthographicSize = maxCamSize;
		}
		else if (stationWidth > stationHeight) {
			maxCamSize = ((stationWidth * resMultiplier + 1) * 1.28f)/2f;
			mainCam.orthographicSize = maxCamSize;
		}
		
		// maxCamSize and orthoSize get the same size; xBound and yBound are half the station
		// extent less one and a half cells, e.g. 5.76 and 3.84 for 12 x 9.
		BuildCameraMovement bSettings = Camera.main.GetComponent<BuildCameraMovement>();
		bSettings.maxCamSize = maxCamSize;
		bSettings.orthoSize = maxCamSize;
		bSettings.xBound = (stationWidth - 3) * resMultiplier * 1.28f/2f;
		bSettings.yBound = (stationHeight - 3) * resMultiplier * 1.28f/2f;

		// quadRend centres the station on the origin, so the camera starts over its middle.
		Camera.main.transform.position = new Vector3(0f, 0f, -10f);
	}
	
	#endregion

    #region int to string save convert
    
	/// <summary>
	/// Stores the room and link grids as flat int arrays under fixed keys, with the dimensions
	/// needed to rebuild them.
	/// </summary>
	void saveArrays() {
		int[] saveType = new int[stationHeight * stationWidth];
		int[] saveConnections = new int[stationHeight * stationWidth];
		int count = 0;

		// turn 2D arrays into 1D arrays for saving
		for (int x = 0; x < stationWidth; x++) {
			for (int y = 0; y < stationHeight; y++) {
				// Index is x * stationHeight + y, so with height 9 cell (2, 3) lands at 21;
				// rebuilding needs the stationHeight saved below.
				saveType[count] = roomType[x, y];
				saveConnections[count] = connections[x, y];
				count++;
			}
		}

		PlayerPrefsX.SetIntArray("Room Type", saveType);
		PlayerPrefsX.SetIntArray("Corridor Type", saveConnections);

		PlayerPrefs.SetInt("Station Width", stationWidth);
		PlayerPrefs.SetInt("Station Height", stationHeight);

		PlayerPrefs.SetInt("Station Seed", stationSeed);

		// PlayerPrefs.Save writes the values to storage at once rather than on quit.
		PlayerPrefs.Save();
	}

	void writeToFile() {
		int[] saveType = new int[stationHeight * stationWidth];
		int[] saveConnections = new int[stationHeight * stationWidth];
		int count = 0;

		// turn 2D arrays into 1D arrays for saving
		for (int x = 0; x < stationWidth; x++) {
			for (int y = 0; y < stationHeight; y++) {
				saveType[count] = roomType[x, y];
				saveConnections[count] = connections[x, y];
				count++;
			}
		}
	}
	#endregion
}
