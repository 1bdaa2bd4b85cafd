using UnityEngine;

public class SpriteRebornProtectionVisualComponent : RebornProtectionVisualComponent
{
    public SpriteRenderer CharacterSprite;

    /// <summary>
    /// The sprite and the ruler marker get the same tint.
    /// </summary>
    public override void ChangeCharacterColor(Color color)
	{
        CharacterSprite.color = color;
        RulerManager.Instance.ChangeCharacterColor(playerReference.playerID, color);
    }

	/// <summary>
	/// Restores physics before marking the player alive.
	/// </summary>
	public override void MakeAlive()
	{
        playerReference.ObjectRigidbody.simulated = true;
        playerReference.ChangeIsAlive(true);
	}
}
