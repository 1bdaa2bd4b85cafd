/*
 * A data asset of sprites that maps a power-up id to its icon and a game type to the slot
 * background. The Run, Rope and Car variants of the same effect share one icon; for example, all
 * three speeder ids return SpeederIcon. Any id without a case falls back to NullIcon.
 */
using UnityEngine;

/// <summary>
/// Contains repeated powerup sprites for later usage.
/// </summary>
[CreateAssetMenu(menuName = "Data/Power Up Icon Data")]
public class PowerupIconData : ScriptableObject
{
	public Sprite QuestionMark;

	public Sprite FreezeIcon;
	public Sprite LightningIcon;
	public Sprite MineIcon;
	public Sprite MagnetIcon;
	public Sprite RocketIcon;
	public Sprite SawIcon;
	public Sprite ShieldIcon;
	public Sprite SpeederIcon;
	public Sprite TeleportIcon;
	public Sprite NullIcon;
	public Sprite IncreaseSizeIcon;
	public Sprite PropellerIcon;
	public Sprite FogIcon;
	public Sprite MissileIcon;
	public Sprite UnBalancerIcon;
	public Sprite MinimilisationIcon;
	public Sprite NitroIcon;
	public Sprite FireFeetIcon;
	public Sprite FinishIcon;

	public Sprite RunPowerup;
	public Sprite RopePowerup;
	public Sprite CarPowerup;
	public Sprite MultiPowerup;

	public Sprite GetPowerUpIcon(int powerUpId)
	{
		// The int is cast straight to PowerUpType with no range check. An id that matches no case
		// below, including one outside the enum, keeps the NullIcon default.
		var powerUpType = (PowerUpType)powerUpId;

		Sprite powerupSprite = NullIcon;

		switch (powerUpType)
		{
			case PowerUpType.RunSpeeder:
				powerupSprite = SpeederIcon;
				break;
			case PowerUpType.RunMine:
				powerupSprite = MineIcon;
				break;
			case PowerUpType.RunFreeze:
				powerupSprite = FreezeIcon;
				break;
			case PowerUpType.RunShield:
				powerupSprite = ShieldIcon;
				break;
			case PowerUpType.RunTeleport:
				powerupSprite = TeleportIcon;
				break;
			case PowerUpType.RunLightning:
				powerupSprite = LightningIcon;
				break;
			case PowerUpType.RunMagnet:
				powerupSprite = MagnetIcon;
				break;
			case PowerUpType.RunRocket:
				powerupSprite = RocketIcon;
				break;
			case PowerUpType.RunSaw:
				powerupSprite = SawIcon;
				break;
			case PowerUpType.RunMissile:
				powerupSprite = MissileIcon;
				break;

			// Rope ids reuse the Run sprites for speeder, mine, freeze, shield, teleport and
			// missile, and add their own size, propeller and fog icons.
			case PowerUpType.RopeSpeeder:
				powerupSprite = SpeederIcon;
				break;
			case PowerUpType.RopeMine:
				powerupSprite = MineIcon;
				break;
			case PowerUpType.RopeFreeze:
				powerupSprite = FreezeIcon;
				break;
			case PowerUpType.RopeShield:
				powerupSprite = ShieldIcon;
				break;
			case PowerUpType.RopeTeleport:
				powerupSprite = TeleportIcon;
				break;
			case PowerUpType.RopeIncreaseSize:
				powerupSprite = IncreaseSizeIcon;
				break;
			case PowerUpType.RopePropeller:
				powerupSprite = PropellerIcon;
				break;
			// RopeRocket returns FireFeetIcon, not the RocketIcon that RunRocket uses.
			case PowerUpType.RopeRocket:
				powerupSprite = FireFeetIcon;
				break;
			case PowerUpType.RopeFog:
				powerupSprite = FogIcon;
				break;
			case PowerUpType.RopeMissile:
				powerupSprite = MissileIcon;
				break;

			// Car ids add the unbalancer, minimisation and nitro icons to the shared ones.
			case PowerUpType.CarSpeeder:
				powerupSprite = SpeederIcon;
				break;
			case PowerUpType.CarMine:
				powerupSprite = MineIcon;
				break;
			case PowerUpType.CarFreeze:
				powerupSprite = FreezeIcon;
				break;
			case PowerUpType.CarShield:
				powerupSprite = ShieldIcon;
				break;
			case PowerUpType.CarTeleport:
				powerupSprite = TeleportIcon;
				break;
			case PowerUpType.CarMissile:
				powerupSprite = MissileIcon;
				break;
			case PowerUpType.CarUnbalancer:
				powerupSprite = UnBalancerIcon;
				break;
			case PowerUpType.CarMinimalisation:
				powerupSprite = MinimilisationIcon;
				break;
			case PowerUpType.CarNitro:
				powerupSprite = NitroIcon;
				break;
		}

		return powerupSprite;
	}

	public Sprite GetPowerupBackground(GameType gameType)
	{
		// Returns null for any GameType other than Run, Rope and Car, so callers must expect a
		// null sprite.
		switch (gameType)
		{
			case GameType.Run:
				return RunPowerup;
			case GameType.Rope:
				return RopePowerup;
			case GameType.Car:
				return CarPowerup;
			default:
				return null;
		}
	}
}
