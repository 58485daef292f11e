using UnityEngine.SceneManagement;
using UnityEngine;

/**
 * This is the script that controls the movement of the camera in the demo. It starts by generating a station, then moves across
 * the X axis, generating a new station every time it reaches the end of its path. This continues until the player presses any key, at which 
 * point it changes to the main menu scene.
 */
public class DemoCamera : MonoBehaviour
{
    public float panSpeed = 1;
    public float xBound;
    public float yBound;
    public float maxCamSize = 50;
    public float orthoSize = 1;
    public GameObject manager;
    Vector3 oldPos;
    Vector3 panOrigin;
    private float timer;

    /**
     * A station is generated and rendered once on load.
     */
    void Start()
    {
        //Generates the station layout.
        GameObject.Find("_Map Gen").GetComponent<DemoMapGen>().generateMap();

        //This is the Corridor and Room generator.
        GameObject.Find("_Map Gen").GetComponent<DemoRoomGen>().generatRooms();

        //This is the renderer.
        GameObject.Find("_Map Gen").GetComponent<DemMapRender>().renderStation();
    }

    /**
     * Keeps the camera size pixel perfect, allows panning, moves the camera across the station and generates a new station
     * whenever the camera reaches the end of its path.
     */
    private void Update()
    {
        // The requested size of 1 at 100 pixels per unit is rounded to a whole pixel scale every
        // frame, so the orthoSize field is never used.
        Camera.main.orthographicSize = GetAppropriateOrthoSize(1f, 100);
        
        if (Input.GetMouseButtonDown(1))
        {
            oldPos = transform.position;
            panOrigin = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        }
        //This is the code that allows you to pan across the camera.
        if (Input.GetMouseButton(1))
        {
            // Dragging to the right moves the camera left, so the content follows the mouse. The
            // change is scaled by the orthographic size so the pan speed feels the same at any
            // zoom.
            float newX = Mathf.Clamp((oldPos.x + -(Camera.main.ScreenToViewportPoint(Input.mousePosition).x - panOrigin.x) * Camera.main.orthographicSize * panSpeed), -xBound, xBound);
            float newY = Mathf.Clamp((oldPos.y + -(Camera.main.ScreenToViewportPoint(Input.mousePosition).y - panOrigin.y) * Camera.main.orthographicSize * panSpeed), -yBound, yBound);
            // Z is fixed at -10 so the camera stays in front of the 2D station.
            float newZ = -10;

            Vector3 newPos = new Vector3(newX, newY, newZ);
            transform.position = newPos;
        }


        Vector3 evenEndCam = new Vector3(-xBound - 2, 3, transform.position.z);
        Vector3 evenStartCam = new Vector3(xBound + 2, -3, transform.position.z);
        // The automatic sweep sets the position every frame after the right-mouse pan has run, so
        // its position wins over any pan.
        transform.position = Vector3.Lerp(evenEndCam, evenStartCam, timer);
        if (timer <= 1f)
            timer += Time.deltaTime / (6 * xBound);
        if (timer > 1f)
        {
            // When the sweep is done, the timer resets and a new station is built in the same
            // order as Start: layout, then rooms, then rendering.
            timer = 0f;
            GameObject.Find("_Map Gen").GetComponent<DemoMapGen>().generateMap();
            GameObject.Find("_Map Gen").GetComponent<DemoRoomGen>().generatRooms();
            GameObject.Find("_Map Gen").GetComponent<DemMapRender>().renderStation();
        }
        //Any key press in the demo scene loads the main menu scene.
        Scene currScene = SceneManager.GetActiveScene();
        // The scene name check stops this camera from reloading the menu when it is used in any
        // scene other than "Demo".
        if (Input.anyKeyDown && currScene.name == "Demo") 
        {
            SceneManager.LoadSceneAsync("Menu");
        }  
    }
    //Rounds the orthographic size so the camera stays pixel perfect.
    public static float GetAppropriateOrthoSize(float wishedOrthoSize, float pixelPerUnityUnit)
    {
        float pixelSize = GetPixelScaleFromOrthoSize(wishedOrthoSize, pixelPerUnityUnit);
        // A whole number of screen pixels per source pixel keeps the sprites sharp. For example,
        // on a 1080-pixel screen with a size of 1 at 100 pixels per unit the scale is 5.4, which
        // rounds to 5, so the size becomes 1080 / 5 / 2 / 100 = 1.08.
        pixelSize = Mathf.Round(pixelSize);
        return GetOrthoSizeFromPixelScale(pixelSize, pixelPerUnityUnit);
    }

    public static float GetOrthoSizeFromPixelScale(float pixelSize, float pixelPerUnityUnit)
    {
        float systemSize = Screen.height;
        // A rounded scale of 0 divides by zero here and gives an infinite size.
        float outputScale = systemSize / pixelSize;
        float scaleIsSimilarTo1AtEachOrthoSize = outputScale / 2;
        float consideringCameraSize = scaleIsSimilarTo1AtEachOrthoSize / pixelPerUnityUnit;
        return consideringCameraSize;
    }

    private static float GetPixelScaleFromOrthoSize(float orthoSize, float pixelPerUnityUnit)
    {
        float height = orthoSize * pixelPerUnityUnit;
        height *= 2;
        // This gives screen pixels per source pixel: the screen height divided by the number of
        // source pixels the camera shows from top to bottom (2 × orthoSize × ppu).
        float pixelScale = Screen.height / height;
        return pixelScale;
    }
}
