/*
 * Moves and zooms the main orthographic camera from mouse and keyboard input, skipping all
 * movement while the feedback form is active or either text field has focus. Right-drag, arrows or
 * WASD pan within ±xBound and ±yBound, and the wheel or zoom keys change orthographicSize between
 * a pixel-aligned minimum and maxCamSize. Every frame, blocked or not, the audio volume then
 * follows the zoom level.
 */
using UnityEngine;
using TMPro;
#pragma warning disable 0618
public class BuildCameraMovement : MonoBehaviour
{ public GameObject feedbackForm, audioObject;
  public TMP_InputField presetName;
  public TMP_InputField rngSeed;
  public float panSpeed = 1f;
  public float maxCamSize = 50f;
  public float xBound = 10;
  public float yBound = 10;
  public float orthoSize = 1;
  /// <summary>
  /// Captured on right-button press; each drag frame offsets from these instead of adding up
  /// per-frame deltas.
  /// </summary>
  Vector3 oldPos;
  Vector3 panOrigin;
  AudioSource audio1;
  void Start()
  {
    audio1 = audioObject.GetComponent<AudioSource>();
    audio1.volume = 0.2f;
  }
  void Update()
  { if (feedbackForm.activeInHierarchy || presetName.isFocused || rngSeed.isFocused)
    { } else
    { Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize - Input.GetAxis("Mouse ScrollWheel") * 5.12f,GetAppropriateOrthoSize (1, 100), maxCamSize );
      if (Input.GetMouseButtonDown(1)) { oldPos=this.transform.position; panOrigin = Camera.main.ScreenToViewportPoint(Input.mousePosition);}
      if (Input.GetMouseButton(1))
      { float x = Mathf.Clamp(oldPos.x + (-(Camera.main.ScreenToViewportPoint(Input.mousePosition).x - panOrigin.x) * Camera.main.orthographicSize * panSpeed), -xBound, xBound);
        float y = Mathf.Clamp(oldPos.y + (-(Camera.main.ScreenToViewportPoint(Input.mousePosition).y - panOrigin.y) * Camera.main.orthographicSize * panSpeed), -yBound, yBound);
        float z = -10;
        Vector3 newPos = new Vector3(x, y, z);
        this.transform.position = newPos;
      }
      // Key steps are 0.1 × orthographicSize / panSpeed per frame, so a larger panSpeed speeds
      // dragging but slows key panning.
      if (Input.GetKey("up") || Input.GetKey(KeyCode.W)) { this.transform.position = new Vector3(this.transform.position.x, Mathf.Clamp(this.transform.position.y + 0.1f * Camera.main.orthographicSize / panSpeed,-yBound,yBound), this.transform.position.z); }
      if (Input.GetKey("down") || Input.GetKey(KeyCode.S)) { this.transform.position = new Vector3(this.transform.position.x, Mathf.Clamp(this.transform.position.y - 0.1f * Camera.main.orthographicSize / panSpeed, -yBound, yBound), this.transform.position.z); }
      if (Input.GetKey("left") || Input.GetKey(KeyCode.A)) { this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x - 0.1f * Camera.main.orthographicSize / panSpeed,- xBound, xBound), this.transform.position.y, this.transform.position.z); }
      if (Input.GetKey("right") || Input.GetKey(KeyCode.D)) { this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x + 0.1f * Camera.main.orthographicSize / panSpeed, -xBound, xBound), this.transform.position.y, this.transform.position.z); }
      // GetKeyDown zooms by 0.25 once per press, not while the key is held.
      if (Input.GetKeyDown(KeyCode.KeypadPlus) || Input.GetKeyDown(KeyCode.PageUp) || Input.GetKeyDown(KeyCode.R)) { Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize - 0.25f, GetAppropriateOrthoSize(1, 100), maxCamSize); }
      if (Input.GetKeyDown(KeyCode.KeypadMinus) || Input.GetKeyDown(KeyCode.PageDown) || Input.GetKeyDown(KeyCode.F)) { Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize + 0.25f, GetAppropriateOrthoSize(1, 100), maxCamSize); }
    }
    audio1 = audioObject.GetComponent<AudioSource>();
    // At size 25 with maxCamSize 50 the volume is 1 - 0.375 = 0.625; at maxCamSize it is 0.25.
    audio1.volume = 1f-(Camera.main.orthographicSize*0.75f/maxCamSize);
  }
  /// <summary>
  /// Rounds the pixel scale implied by wishedOrthoSize to a whole number and returns the size that
  /// gives exactly that scale: for Screen.height 1080 and 100 units, 1080/200 = 5.4 rounds to 5,
  /// and 1080/5/2/100 = 1.08.
  /// </summary>
  public static float GetAppropriateOrthoSize(float wishedOrthoSize, float pixelPerUnityUnit)
  { float pixelSize = GetPixelScaleFromOrthoSize(wishedOrthoSize, pixelPerUnityUnit);
    pixelSize = Mathf.Round(pixelSize); float appropriateOrthoSize = GetOrthoSizeFromPixelScale(pixelSize, pixelPerUnityUnit); return appropriateOrthoSize;
  }
  public static float GetOrthoSizeFromPixelScale(float pixelSize, float pixelPerUnityUnit)
  { int screenHeight = Screen.height;
    float screenUnits = screenHeight / pixelSize;
    float orthoSize = screenUnits / 2;
    return orthoSize / pixelPerUnityUnit;
  }
  static float GetPixelScaleFromOrthoSize(float orthoSize, float pixelPerUnityUnit)
  { float screenUnits = orthoSize * pixelPerUnityUnit;
    float screenHeight = screenUnits * 2;
    float pixelScale = Screen.height / screenHeight;
    return pixelScale;
  }
}
