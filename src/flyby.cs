/*
 * Plays a short intro: after delay seconds the object slides from (x, y, z) to (end, y, z), its
 * Lerp fraction growing by 0.015 each frame so the slide lasts about 67 frames. Its sound starts
 * at 80% of the delay, and 3.5 seconds after start the Menu scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class flyby : MonoBehaviour
{
    public float z = -1;
    public float speed = 0.0f;
    public float x = 0;
    public float y = 0;
    public float end = 40;
    public float delay = 1;

    private Vector3 startPos;
    private Vector3 endPos;
    private float startTime;
    private AudioSource audio1;

    // Start is called before the first frame update
    void Start()
    {
        startTime = Time.time;
        startPos = new Vector3(x, y, z);
        endPos = new Vector3(end, y, z);

        audio1 = GetComponent<AudioSource>();
        audio1.PlayDelayed(delay * 0.8f);
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > startTime + delay)
        {
            speed += (0.015f);

            transform.position = Vector3.Lerp(startPos, endPos, speed);
        }
        if (Time.time > startTime + 3.5f)
        {
            SceneManager.LoadScene("Menu");
        }
    }
}
