/*
 * Keeps a particle star field centred on the camera in x and y. Any star 50 or more units from the
 * centre on an axis is moved 100 units to the opposite side, which keeps a 100-unit square around
 * the camera filled.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class StarField : MonoBehaviour
{
	// Create a parallaxing star field using ParticleSystem.
	// Attach this script to any GameObject with a ParticleSystem.
	private ParticleSystem starField;
	private ParticleSystem.Particle[] starParticles;
	public Transform cam;

	void Start()
	{
		starField = GetComponent<ParticleSystem>();
		// Sized once to the system's particle cap, so GetParticles can fill it every frame.
		starParticles = new ParticleSystem.Particle[starField.maxParticles];
	}

	void Update()
	{
        transform.position = new Vector3(cam.position.x, cam.position.y, 0.0f);
        int particleCount = starField.GetParticles(starParticles);
		for (int i = 0; i < particleCount; i++)
		{
			// Example: with the centre at x 10, a star at x 62 moves to -38.
			if (starParticles[i].position.x >= transform.position.x + 50.0f)
				starParticles[i].position = new Vector3(starParticles[i].position.x - 100, starParticles[i].position.y, starParticles[i].position.z);
            if (starParticles[i].position.x <= transform.position.x - 50.0f)
                starParticles[i].position = new Vector3(starParticles[i].position.x + 100, starParticles[i].position.y, starParticles[i].position.z);
            if (starParticles[i].position.y >= transform.position.y + 50.0f)
                starParticles[i].position = new Vector3(starParticles[i].position.x, starParticles[i].position.y - 100, starParticles[i].position.z);
            if (starParticles[i].position.y <= transform.position.y - 50.0f)
                starParticles[i].position = new Vector3(starParticles[i].position.x, starParticles[i].position.y + 100, starParticles[i].position.z);
        }
		starField.SetParticles(starParticles, particleCount);
	}
}
