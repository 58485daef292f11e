// The "Menu" scene: the title and the items MenuManager reveals, the language toggle and texts of
// MenuLocaliser, the three load buttons of LoadBuildTest with its bar, Quit, Credits, and the
// star field around the camera.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Host lists Create under "Menu" and runs it with GameObject.loading set; only afterwards does it
/// call WakeTree on each new root object, so every field below is assigned before that step.
/// </summary>
public static class MenuScene
{
    public static void Create()
    {
        // The camera is made first because the star field takes its transform.
        Camera cam = Build.MainCamera();
        Build.Stars("Star Field", 300).gameObject.AddComponent<StarField>().cam = cam.transform;

        GameObject canvas = Build.Object("Canvas", tag: "Canvas");
        canvas.AddComponent<GraphicRaycaster>();
        GameObject title = Build.Text("Title", canvas, "SPACE STATION MAPS").gameObject;

        // The loader's click sound, canvas and loading bar are set here, and the three load
        // buttons below call its loadLevel, loadCreator and loadDemo from their listeners.
        var loader = Build.Add<LoadBuildTest>("Scene Loader");
        loader.gameObject.AddComponent<AudioSource>();
        loader.click = Build.Clip("Click", 0.2f);
        loader.canvasUI = canvas;
        loader.loadingbar = Build.Add<Image>("Loading Bar", canvas).gameObject;

        Button gen = Build.Button("Generate Button", canvas, () => loader.loadLevel());
        Button create = Build.Button("Create Button", canvas, () => loader.loadCreator());
        GameObject panel = Build.Object("Menu Panel", canvas);
        // Unlike the other two, the Demo button sits under Menu Panel, which is the object
        // MenuManager is given as panel.
        Button demo = Build.Button("Demo Button", panel, () => loader.loadDemo());
        TMP_Text build = Build.Text("Build Text", canvas);

        // Its click listener is QuitOut of the Quit component on the same object, so that
        // component must exist before the listener is made.
        GameObject quitButton = Build.Object("Quit Button", canvas);
        Quit quit = quitButton.AddComponent<Quit>();
        quitButton.AddComponent<Button>().onClick.AddListener(quit.QuitOut);

        // One toggle serves Credits and MenuLocaliser alike as isEnglish, and its change calls
        // changeLanguage.
        Toggle english = Build.Toggle("Language Selector", canvas, true);
        Credits credits = Build.Add<Credits>("Credits", canvas);
        credits.transform.localPosition = new Vector3(0, -455, 0);
        // This title is also the localiser's credits text, so both scripts share one TMP_Text.
        credits.creditsTitle = Build.Text("Credits Title", credits.gameObject);
        credits.isEnglish = english;
        Build.Hover(credits.gameObject, credits.OnMouseEnter, credits.OnMouseExit, credits.OnMouseOver);
        // The two credit groups get their texts from the localiser's lines below.
        GameObject credits1 = Build.Object("Credits Team", canvas);
        GameObject credits2 = Build.Object("Credits Music", canvas);

        MenuLocaliser localiser = Build.Add<MenuLocaliser>("Menu Localiser");
        localiser.isEnglish = english;
        // Each text is made under the element it labels, and MenuManager later receives four of
        // these same objects.
        localiser.generate = Build.Text("Generate Text", gen.gameObject);
        localiser.create = Build.Text("Create Text", create.gameObject);
        localiser.demoMode = Build.Text("Demo Text", demo.gameObject);
        localiser.build = build;
        localiser.quit = Build.Text("Quit Text", quitButton);
        localiser.credits = credits.creditsTitle;
        localiser.progArt = Build.Text("Programming Text", credits1);
        localiser.helpFrom = Build.Text("Help Text", credits1);
        localiser.music = Build.Text("Music Text", credits2);
        localiser.pixelFont = Build.Text("Font Text", credits2);
        localiser.loc = Build.Text("Localisation Text", credits2);
        localiser.lang = Build.Text("Language Text", english.gameObject);
        // The toggle's new value is ignored, and changeLanguage runs on every change.
        english.onValueChanged.AddListener(on => localiser.changeLanguage());

        MenuManager menu = Build.Add<MenuManager>("Menu Manager");
        menu.gameObject.AddComponent<AudioSource>().clip = Build.Clip("Menu Music", 120);
        menu.gameTitle = title;
        menu.gen = gen.gameObject;
        menu.create = create.gameObject;
        menu.panel = panel;
        menu.alpha = build.gameObject;
        menu.credits = credits.gameObject;
        menu.credits1 = credits1;
        menu.credits2 = credits2;
        menu.quitButton = quitButton;
        menu.localisation = english.gameObject;
        menu.genText = localiser.generate;
        menu.createText = localiser.create;
        menu.demoText = localiser.demoMode;
        menu.langText = localiser.lang;
        // The three buttons and the toggle get only enter and exit handlers, while Credits above
        // also has an over handler.
        Build.Hover(gen.gameObject, menu.OnMouseEnterText, menu.OnMouseExitText);
        Build.Hover(create.gameObject, menu.OnMouseEnterCreate, menu.OnMouseExitCreate);
        Build.Hover(demo.gameObject, menu.OnMouseEnterDemo, menu.OnMouseExitDemo);
        Build.Hover(english.gameObject, menu.OnMouseEnterLang, menu.OnMouseExitLang);
    }
}
