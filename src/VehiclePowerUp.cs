/*
 * Vehicle-specific subclass of PowerUp that adds no members of its own.
 */
using UnityEngine;

public class VehiclePowerUp : PowerUp
{          
}
