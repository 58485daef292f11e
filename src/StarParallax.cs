using UnityEngine;

public class StarParallax : MonoBehaviour
{
    // Create a parallaxing star field using ParticleSystem.
    // Attach this script to any GameObject with a ParticleSystem.
    // Attach the cam to the Camera.
    private ParticleSystem starField;
    private ParticleSystem.Particle[] starParticles;
    private Vector3 oldCam;
    public float parallaxSpeed = 0.25f;
    public Transform cam;

    void Start()
    {
        starField = GetComponent<ParticleSystem>();
        starParticles = new ParticleSystem.Particle[starField.maxParticles];

        // Seeds the previous position so the first frame gives no jump.
        oldCam = cam.transform.position;
    }

    void Update()
    {
        int particleCount = starField.GetParticles(starParticles);
        // Particles are rewritten only when the camera moves.
        if (oldCam != cam.transform.position)
        {
            for (int i = 0; i < particleCount; i++)
            {
                // Shifts stars against camera motion by parallaxSpeed: at 0.25, a camera move of 4
                // units moves stars back 1, and z is left unchanged.
                starParticles[i].position = new Vector3(starParticles[i].position.x - ((cam.position.x - oldCam.x) * parallaxSpeed), starParticles[i].position.y - ((cam.position.y - oldCam.y) * parallaxSpeed), starParticles[i].position.z);
            }
            starField.SetParticles(starParticles, particleCount);
        }
        oldCam = cam.transform.position;
    }
}
