/*
 * Keeps the camera on the ship while leading it in the direction of travel and zooming with speed.
 * Start caches the ship's Rigidbody2D, so it must run before Update; each frame Update turns that
 * velocity into clamped targets and eases the stored offset and distance toward them.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{

    public Transform ship;
    public Camera mainCamera;
    Rigidbody2D shipRB;
    Vector3 offset;
    float distance;

    public float xBound = 6f;
    public float yBound = 3f;
    public float camHeight = 10f;
    public float camMaxHeight = 10f;
    public float dampMove = 2f;
    public float speedAdjuster = 1f;

    // Start is called before the first frame update
    void Start()
    {
        shipRB = ship.GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // With the default bounds, a velocity of (8, -10) divided by dampMove 2 gives (4, -5),
        // which clamps to (4, -3).
        Vector3 targetOffset = new Vector3(Mathf.Clamp(shipRB.velocity.x/dampMove, -xBound, xBound), 
            Mathf.Clamp(shipRB.velocity.y/dampMove, -yBound, yBound), 0f);
        // The upper limit is camMaxHeight minus camHeight, so with both at 10 the zoom target
        // stays 0 at any speed.
        float targetDistance = Mathf.Clamp(shipRB.velocity.magnitude / dampMove, 0f, camMaxHeight - camHeight);

        // At 60 fps with speedAdjuster 1, each frame closes about 1.6% of the remaining gap.
        offset = Vector3.Lerp(offset, targetOffset, Time.deltaTime * speedAdjuster);
        distance = Mathf.Lerp(distance, targetDistance, Time.deltaTime * speedAdjuster);
        
        mainCamera.orthographicSize = camHeight + (distance);
        
        transform.position = new Vector3(ship.position.x, ship.position.y, -10) + offset;

    }
}
