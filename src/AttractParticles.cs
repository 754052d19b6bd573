/*
 * Every LateUpdate, reads the emitter's particles, adds a unit vector pointing at Magnet to each
 * particle's velocity, and writes them back.
 */
using UnityEngine;

public class AttractParticles : MonoBehaviour {
	public GameObject Magnet;
	Particle[] particles;
	void Start () {
	
	}
	
	void LateUpdate () {
		particles = particleEmitter.particles;
		for (int i = 0 ; i < particles.Length ; i++)
		{
				Vector3 v = Magnet.transform.position - particles[i].position;
				particles[i].velocity += v.normalized;
		}
		particleEmitter.particles = particles;
	}
	void OnParticleCollision(GameObject other) {
	}
}
