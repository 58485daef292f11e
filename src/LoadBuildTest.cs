/*
 * Starts loading one of three scenes from menu buttons and drives a loading bar from the load's
 * progress. Each public loader plays a click, turns off the canvas raycaster so no further button
 * presses register, then runs a coroutine that loads its scene asynchronously and scales the bar
 * each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadBuildTest : MonoBehaviour
{
    public AudioClip click;
    public GameObject loadingbar;
    public GameObject canvasUI;
    // Start is called before the first frame update
    void Start()
    {
        // The bar stays hidden until a load begins, and its half-width scale is replaced on the
        // coroutine's first frame.
        loadingbar.SetActive(false);
        loadingbar.transform.localScale = new Vector3(0.5f, 1f, 1f);
    }

    public void loadLevel()
    {
        AudioSource aud = GetComponent<AudioSource>();
        aud.clip = click;
        // PlayOneShot scales by the source volume, so the click plays at 0.25 × 1.
        aud.volume = 0.25f;
        aud.PlayOneShot(click, 1f);
        canvasUI.GetComponent<GraphicRaycaster>().enabled = false;
        StartCoroutine(levelCoroutine());
    }
    public void loadCreator()
    {
        AudioSource aud = GetComponent<AudioSource>();
        aud.clip = click;
        aud.volume = 0.25f;
        aud.PlayOneShot(click, 1f);
        canvasUI.GetComponent<GraphicRaycaster>().enabled = false;
        StartCoroutine(createCoroutine());
    }
    public void loadDemo()
    {
        AudioSource aud = GetComponent<AudioSource>();
        aud.clip = click;
        aud.volume = 0.25f;
        aud.PlayOneShot(click, 1f);
        canvasUI.GetComponent<GraphicRaycaster>().enabled = false;
        StartCoroutine(demoCoroutine());
    }

    IEnumerator levelCoroutine()
    {
        loadingbar.SetActive(true);
        AsyncOperation async = SceneManager.LoadSceneAsync("Building Test");
        while (!async.isDone)
        {
            // Unity reports progress 0.9 once loading is finished and only activation remains, so
            // dividing by 0.9 fills the bar at that point; for example, 0.45 gives half width.
            loadingbar.transform.localScale = new Vector3(async.progress / 0.9f, 1f, 1f);
            yield return null;
        }
    }

    IEnumerator createCoroutine()
    {
        loadingbar.SetActive(true);
        AsyncOperation async = SceneManager.LoadSceneAsync("Creator");
        while (!async.isDone)
        {
            loadingbar.transform.localScale = new Vector3(async.progress / 0.9f, 1f, 1f);
            yield return null;
        }
    }

    IEnumerator demoCoroutine()
    {
        loadingbar.SetActive(true);
        AsyncOperation async = SceneManager.LoadSceneAsync("Demo");
        while (!async.isDone)
        {
            loadingbar.transform.localScale = new Vector3(async.progress / 0.9f, 1f, 1f);
            yield return null;
        }
    }
}
