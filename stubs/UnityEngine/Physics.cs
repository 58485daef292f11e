// Stand-in for Unity's bodies and particles: Rigidbody2D and Rigidbody keep their motion (torque
// turns into angular velocity), ParticleSystem keeps its particles where it is told.
using System;

namespace UnityEngine
{
    public enum ForceMode { Acceleration = 5 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity { get; set; }
        public float maxAngularVelocity { get; set; } = 7;

        // An acceleration (the only mode the scripts use) is applied over one step of the clock,
        // and the spin stays within maxAngularVelocity.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            Vector3 spin = angularVelocity + torque * Time.deltaTime;
            angularVelocity = spin.magnitude > maxAngularVelocity ? spin * (maxAngularVelocity / spin.magnitude) : spin;
        }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
        }

        Particle[] particles = new Particle[0];

        public int maxParticles { get; set; } = 1000;

        public int GetParticles(Particle[] buffer)
        {
            int count = Math.Min(buffer.Length, particles.Length);
            Array.Copy(particles, buffer, count);
            return count;
        }

        public void SetParticles(Particle[] buffer, int size)
        {
            particles = new Particle[Math.Min(size, maxParticles)];
            Array.Copy(buffer, particles, particles.Length);
        }
    }
}
