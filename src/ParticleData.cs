/*
 * Asset, created from the Data/Particle Data menu, that holds the particle effect prefabs
 * ParticleController reads through its ParticleData field.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Particle Data")]
public class ParticleData : ScriptableObject
{
    //Generic Particles
    public GameObject DustParticleData;
    public GameObject BigFallParticleData;
    public GameObject VehicleBigFallParticleData;
    public GameObject LightningStrikeTall;
    public GameObject CeilingDustParticle;  
    public GameObject DeathWithBombEffect;
}
