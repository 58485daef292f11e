using UnityEngine;
using UnityEngine.UI;

public class VolumeControl : MonoBehaviour
{
    public Slider volume;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Applied every frame, so the slider sets the global listener volume live.
        AudioListener.volume = volume.value;
    }
}
