/*
 * Pans and zooms the main orthographic camera from right-drag, arrows or WASD, the scroll wheel
 * and zoom keys, clamping position to ±xBound and ±yBound and size to between a pixel-aligned
 * minimum and maxCamSize. All of this is skipped while the feedback form is active. Afterwards,
 * every frame, the plan grid texture's filtering and the audio volume are set from the resulting
 * zoom level.
 */
using UnityEngine;
#pragma warning disable 0618

public class CreatorCameraMovement : MonoBehaviour
{ public GameObject feedbackForm, audioObject;
  public Material planGrid;
  public float panSpeed = 1f;
  public float maxCamSize = 50f;
  public float xBound = 10;
  public float yBound = 10;
  public float orthoSize = 1;
  Vector3 oldPos;
  Vector3 panOrigin;
  AudioSource audio1;
  void Start()
  {
    audio1 = audioObject.GetComponent<AudioSource>();
    audio1.volume = 0.2f;
  }
  void Update()
  { if (feedbackForm.activeInHierarchy)
    { } else
    { Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize - Input.GetAxis("Mouse ScrollWheel") * 5.12f,GetAppropriateOrthoSize (1, 100), maxCamSize );
      // Saved on right-button press; drag frames offset from these, not from per-frame deltas.
      if (Input.GetMouseButtonDown(1)) { oldPos=this.transform.position; panOrigin = Camera.main.ScreenToViewportPoint(Input.mousePosition);}
      if (Input.GetMouseButton(1))
      { float x = Mathf.Clamp(oldPos.x + (-(Camera.main.ScreenToViewportPoint(Input.mousePosition).x - panOrigin.x) * Camera.main.orthographicSize * panSpeed), -xBound, xBound);
        // The cursor offset in 0 to 1 viewport units is negated and scaled by size and panSpeed;
        // dragging a quarter of the screen up at size 8 and panSpeed 1 lowers y by 2.
        float y = Mathf.Clamp(oldPos.y + (-(Camera.main.ScreenToViewportPoint(Input.mousePosition).y - panOrigin.y) * Camera.main.orthographicSize * panSpeed), -yBound, yBound);
        float z = -10;
        Vector3 newPos = new Vector3(x, y, z);
        this.transform.position = newPos;
      }
      // Each held frame moves 0.1 × orthographicSize / panSpeed, so steps grow when zoomed out.
      if (Input.GetKey("up") || Input.GetKey(KeyCode.W))      { this.transform.position = new Vector3(this.transform.position.x, Mathf.Clamp(this.transform.position.y + 0.1f * Camera.main.orthographicSize / panSpeed,-yBound,yBound), this.transform.position.z); }
      if (Input.GetKey("down") || Input.GetKey(KeyCode.S))    { this.transform.position = new Vector3(this.transform.position.x, Mathf.Clamp(this.transform.position.y - 0.1f * Camera.main.orthographicSize / panSpeed, -yBound, yBound), this.transform.position.z); }
      if (Input.GetKey("left") || Input.GetKey(KeyCode.A))    { this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x - 0.1f * Camera.main.orthographicSize / panSpeed,- xBound, xBound), this.transform.position.y, this.transform.position.z); }
      if (Input.GetKey("right") || Input.GetKey(KeyCode.D))   { this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x + 0.1f * Camera.main.orthographicSize / panSpeed, -xBound, xBound), this.transform.position.y, this.transform.position.z); }
      // GetKey repeats every frame the key is held, so holding zoom-in at 60 fps shrinks the size
      // by 15 per second until the lower clamp.
      if (Input.GetKey(KeyCode.KeypadPlus) || Input.GetKey(KeyCode.PageUp) || Input.GetKey(KeyCode.R))  { Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize - 0.25f, GetAppropriateOrthoSize(1, 100), maxCamSize); }
      if (Input.GetKey(KeyCode.KeypadMinus) || Input.GetKey(KeyCode.PageDown) || Input.GetKey(KeyCode.F)) { Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize + 0.25f, GetAppropriateOrthoSize(1, 100), maxCamSize); }
    }
    // Above size 6 the grid texture is filtered bilinearly; at 6 or below it uses point sampling,
    // so grid pixels stay sharp when zoomed in.
    if (Camera.main.orthographicSize > 6) { planGrid.mainTexture.filterMode = FilterMode.Bilinear; } else { planGrid.mainTexture.filterMode = FilterMode.Point; }
    audio1 = audioObject.GetComponent<AudioSource>();
    // Volume drops linearly from 1 toward 0.25 at maxCamSize; size 10 with maxCamSize 50 gives
    // 0.85.
    audio1.volume = 1f-(Camera.main.orthographicSize*0.75f/maxCamSize);
  }
  public static float GetAppropriateOrthoSize(float wishedOrthoSize, float pixelPerUnityUnit)
  { float pixelSize = GetPixelScaleFromOrthoSize(wishedOrthoSize, pixelPerUnityUnit);
    pixelSize = Mathf.Round(pixelSize); float appropriateOrthoSize = GetOrthoSizeFromPixelScale(pixelSize, pixelPerUnityUnit); return appropriateOrthoSize;
  }
  /// <summary>
  /// Screen height is divided by the scale, halved, then divided by pixels per unit; height 720,
  /// scale 3 and 100 units give 1.2.
  /// </summary>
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
