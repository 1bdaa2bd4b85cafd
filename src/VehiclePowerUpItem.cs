/*
 * Vehicle-specific subclass of PowerUpItem that adds no members of its own.
 */
using UnityEngine;

public class VehiclePowerUpItem : PowerUpItem
{          
}
