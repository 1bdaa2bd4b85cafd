/*
 * Asset, created from the Data menu, holding effect prefabs that manager subclasses instantiate;
 * RunSnowClouds serves both the run and rope managers.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Environment Effect Data")]
public class EnvironmentEffectData : ScriptableObject
{
    public GameObject RunSnowCloudsEnvironmentEffect;
    public GameObject CarSnowCloudsEnvironmentEffect;
    public GameObject ThunderCloudsEnvironmentEffect;
    public GameObject MagnetEnvironmentEffect;
    public GameObject PropellerEnvironmentEffect;
}
