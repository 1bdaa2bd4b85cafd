/*
 * Holds the data shown on a character card and drives the card behaviour that the player and
 * opponent cards share. CharacterData carries one player's identity, level and up to three power
 * ids. SetCharacterData and SetOpponentData copy it onto the name text, level text and skin
 * sprite, start a coroutine that fills the three powerup slots from the character's level skills,
 * call the StopSearchingAnimation hook and set _isDataSetted. Subclasses override the empty
 * animation and sizing hooks, and ResetCard stops the slot coroutine by its name.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// It keeps all data for selected character and is used in character cards.
/// </summary>
public struct CharacterData
{
	public int UserId;
	public int CharacterId;
	public string PlayerName;
	public int PlayerLevel;
	public int SpecialPower1Id;
	public int SpecialPower2Id;
	public int SpecialPower3Id;
	public bool isMyPlayer;

	public void SetSpecialPowerIds(List<int> powerUpIds)
	{
		// A null or empty list sets all three ids to 0. With one or two ids, the fields past them
		// keep whatever values they held before.
		if (powerUpIds == null || powerUpIds.Count == 0)
		{
			SpecialPower1Id = 0;
			SpecialPower2Id = 0;
			SpecialPower3Id = 0;
			return;
		}

		if (powerUpIds.Count > 0)
		{
			SpecialPower1Id = powerUpIds[0];
		}
		if (powerUpIds.Count > 1)
		{
			SpecialPower2Id = powerUpIds[1];
		}
		if (powerUpIds.Count > 2)
		{
			SpecialPower3Id = powerUpIds[2];
		}
	}
}

/// <summary>
/// Parent of the <see cref="OpponentCard"/> and <see cref="PlayerCardUIObject"/>.
/// Keeps common animations and logics.
/// </summary>
public class CharacterCardUIObject : UIObject
{
	public CharacterSkinDataMenu SkinData;

	public Image CharacterImage;
	public WaitingPanelManager _parentPanel;

	public RectTransform BackgroundRect;
	public PowerupRect[] PowerupRects;
	public TextMeshProUGUI PlayerName;
	public TextMeshProUGUI PlayerLevel;

	public bool _isDataSetted;
	
	[HideInInspector] public Vector2 _activeBackgroundSize;
	[HideInInspector] public Vector2 _deactiveBackgroundSize;
	[HideInInspector] public Vector3 _deactiveRectSize;
	[HideInInspector] public Vector3 _activeRectSize;

	public override void Init()
	{
		base.Init();
		SkinData.Init();
	}

	public void SetParentWaitingPanel(WaitingPanelManager waitingPanel)
	{
		_parentPanel = waitingPanel;
	}

	public void InitPowerupRects()
	{
		for (int i = 0; i < PowerupRects.Length; i++)
		{
			PowerupRects[i].InitPowerupRect();
		}
	}

	public virtual void OpeningAnimation()
	{

	}

	public virtual void ClosingAnimation()
	{

	}

	public virtual void SetIsOnSocialMenu(bool condition)
	{

	}

	public void SetPowerupImages(CharacterData data)
	{
		// The coroutine is started by its string name so that ResetCard can stop it with
		// StopCoroutine("SetPowerupIcons"). Renaming the method breaks both calls without any
		// compile error.
		StartCoroutine("SetPowerupIcons", data);
	}

	/// <summary>
	/// It filters mastery skills from passive skill list and then sets current character's skills to card.
	/// </summary>
	private IEnumerator SetPowerupIcons(CharacterData data)
	{
		var wait = new WaitForSeconds(0.25f);

		var gameType = BaseUIManager.Instance.GetGameType();

		var characterInfo = CharacterManager.Instance.GetCharacterInfo(data.CharacterId);
		int charLevel = data.PlayerLevel;
		List<CharacterLevelInfo.Skills> skillList = new List<CharacterLevelInfo.Skills>();
		// Gathers the skills of each level from 1 up to the player's level, for the current game
		// type only; for level 3 that is levels 1, 2 and 3. A level below 1 leaves the list empty,
		// so every slot gets mastery 0 and percentage 0.
		for (int i = 1; i <= charLevel; i++)
		{
			CharacterLevelInfo charInfo = characterInfo.GetCharacterLevelInfo(i);
			skillList.AddRange(charInfo.gameType[(int)gameType].skills);
		}

		int[] percentages = new int[3];
		int[] masteries = new int[3];
		int rectIndex = 0;

		for (int i = 0; i < skillList.Count; i++)
		{
			int percentage;
			// A failed parse leaves 0, so a skill whose mastery text is not a number is never
			// placed in a slot.
			int.TryParse(skillList[i].percent, out percentage);

			int mastery;
			int.TryParse(skillList[i].mastery, out mastery);

			// Only the first three skills with a nonzero mastery fill a card slot, in level order;
			// slots with no such skill stay 0.
			if (mastery != 0 && rectIndex < masteries.Length)
			{
				percentages[rectIndex] = percentage;
				masteries[rectIndex] = mastery;
				rectIndex++;
			}
		}

		// Needs at least three PowerupRects. The slots fill 0.25 s apart, at 0 s, 0.25 s and 0.5
		// s.
		for (int i = 0; i < 3; i++)
		{
			PowerupRects[i].SetPowerup(masteries[i], percentages[i]);
			yield return wait;
		}
	}

	public void SetDeactiveSizeToPowerupRects()
	{
		for (int i = 0; i < PowerupRects.Length; i++)
		{
			PowerupRects[i].PowerupRectTransform.localScale = _deactiveRectSize;
		}
	}

	/// <summary>
	/// It sets current character's data from coming socket.
	/// </summary>
	public void SetCharacterData(CharacterData data, InventoryInfo inventory)
	{
		PlayerName.text = data.PlayerName;

		// The shown level and the skin come from the inventory level, while the powerup slots are
		// built from data.PlayerLevel.
		PlayerLevel.text = "Level " + inventory.level;
		PlayerName.alignment = TextAlignmentOptions.Top;

		var skin = SkinData.GetCharacterSkin(data.CharacterId, inventory.level);
		CharacterImage.sprite = skin;

		SetPowerupImages(data);
		StopSearchingAnimation();

		_isDataSetted = true;
	}

	/// <summary>
	/// It sets opponent character's data from coming socket.
	/// </summary>
	public virtual void SetOpponentData(CharacterData data)
	{
		// The name and level text appear 0.75 s after the skin is set, and ResetCard does not stop
		// this coroutine.
		StartCoroutine("SetNameDelayed", data);

		var skin = SkinData.GetCharacterSkin(data.CharacterId, data.PlayerLevel);
		CharacterImage.sprite = skin;

		SetPowerupImages(data);
		StopSearchingAnimation();

		_isDataSetted = true;
	}

	private IEnumerator SetNameDelayed(CharacterData data)
	{
		yield return new WaitForSeconds(0.75f);
		PlayerName.text = data.PlayerName;
		PlayerLevel.text = "Level " + data.PlayerLevel;
		PlayerName.alignment = TextAlignmentOptions.Top;
	}

	public virtual void StopSearchingAnimation()
	{
		
	}

	public virtual void ResetCard()
	{
		StopCoroutine("SetPowerupIcons");
	}

	public virtual void SetSocialSize(float sizeMod)
	{

	}
}
