/*
 * Plays every attached particle system the first time PlayParticle is called; later calls do
 * nothing.
 */
using UnityEngine;

public class FinishTemple : MonoBehaviour
{

	public ParticleSystem[] Particles;
	private bool _isPlayed = false;
	
	public void PlayParticle()
	{
		if (!_isPlayed)
		{
			for (int i = 0; i < Particles.Length; i++)
			{
				Particles[i].Play();
			}

			_isPlayed = true;
		}
	}
}
