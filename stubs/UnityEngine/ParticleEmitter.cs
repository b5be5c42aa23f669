// Stands in for UnityEngine.ParticleEmitter (legacy particles): emission and the particles alive (none are drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        // The energy (seconds of life) left to each particle.
        List<float> particles = new List<float>();
        float owed;

        public bool emit = true;
        public float minEnergy = 3f;
        public float maxEnergy = 3f;
        public float minEmission = 50f;
        public float maxEmission = 50f;

        public int particleCount
        {
            get { return particles.Count; }
        }

        // One burst of a random count between minEmission and maxEmission.
        public void Emit()
        {
            Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission)));
        }

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                particles.Add(Random.Range(minEnergy, maxEnergy));
            }
        }

        public void ClearParticles()
        {
            particles.Clear();
        }

        // Particles age and die; while emit is on, new ones come at the emission rate (per second).
        internal override void Advance(float deltaTime)
        {
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                particles[i] -= deltaTime;
                if (particles[i] <= 0f)
                {
                    particles.RemoveAt(i);
                }
            }
            if (!emit)
            {
                owed = 0f;
                return;
            }
            owed += Random.Range(minEmission, maxEmission) * deltaTime;
            int count = Mathf.FloorToInt(owed);
            owed -= count;
            Emit(count);
        }
    }
}
