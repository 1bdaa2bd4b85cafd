/*
 * Adds no behaviour beyond the VehicleAbility base class it extends.
 */
using Assets.BG_Library.BG.PUP.Scripts.VehPlayer;

public class VehiclePlayerDriveAbilityRealistic : VehicleAbility
{
    public VehiclePlayerDriveAbilityRealistic() { }
}
