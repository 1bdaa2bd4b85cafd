/*
 * Drives the pre-match waiting panel. It holds four character cards: slot 0 is the local player
 * and slots 1–3 are opponents. Init sets up the cards, places the opponents right to left,
 * subscribes to EventManager.OnCharacterDataSetted and creates the four-slot data array. Activate
 * shows the canvas, staggers the opponent cards in and fills slot 0 from the selected character.
 * Incoming data is stored by slot, and once slot 3 arrives the opponents are revealed one per
 * second. Deactivate animates the cards out, then hides the canvas and resets the cards.
 */
using System.Collections;
using FunRaceSounds;
using UnityEngine;
using UnityEngine.UI;

public class WaitingPanelManager : PanelManager
{
	public PlayPanelManager ParentPanelManager;

	public CharacterCardUIObject[] CharacterCards;

	protected CharacterData[] characterCardDatas;

	protected bool IsOnSocialMenu;

	public AudioSource MainMenuMusic;

	public GameObject CommonButtonGameObject;

	public RectTransform friendsLayoutGroupRect;

	public HorizontalLayoutGroup friendsLayoutGroup;

	public override void Init()
	{
		base.Init();
		InitCards();
		// The handler is removed in both OnDisable and OnDestroy; removing a handler that is
		// absent does nothing for a C# event.
		EventManager.OnCharacterDataSetted += SetCharacterData;
		PlaceOpponentCards();
		if (friendsLayoutGroupRect != null)
		{
			// This runs after PlaceOpponentCards, so card 1's anchor x is already 0.45. The
			// friends group then spans 0.34 to 0.95.
			friendsLayoutGroupRect.anchorMin = new Vector2(CharacterCards[1]._rectTransform.anchorMin.x - 0.11f, friendsLayoutGroupRect.anchorMin.y);
			friendsLayoutGroupRect.anchorMax = new Vector2(0.95f, friendsLayoutGroupRect.anchorMax.y);
		}
		// Incoming character data fails if it arrives before Init has created this array.
		characterCardDatas = new CharacterData[4];
	}

	private void OnDisable()
	{
		EventManager.OnCharacterDataSetted -= SetCharacterData;
	}

	private void InitCards()
	{
		for (int i = 0; i < CharacterCards.Length; i++)
		{
			CharacterCards[i].SetParentWaitingPanel(this);
			CharacterCards[i].Init();
		}
	}

	/// <summary>
	/// Cards 3, 2 and 1 get anchor x 0.89, 0.67 and 0.45, with y at 0.5, stepping left by 0.22.
	/// Card 0 is not moved, and at least four cards are required.
	/// </summary>
	private void PlaceOpponentCards()
	{
		Vector2 rightMargin = new Vector2(0.11f, 0f);
		Vector2 cardStep = new Vector2(0.22f, 0f);
		Vector2 anchorMax = new Vector2(1f, 0.5f);
		Vector2 anchorMin = new Vector2(1f, 0.5f);
		anchorMax -= rightMargin;
		anchorMin -= rightMargin;
		for (int i = 3; i >= 1; i--)
		{
			CharacterCards[i].SetAnchorMax(anchorMax);
			CharacterCards[i].SetAnchorMin(anchorMin);
			CharacterCards[i].CalculateCoordinates(GetCanvasSize().x);
			anchorMax -= cardStep;
			anchorMin -= cardStep;
		}
	}

	public override void Activate()
	{
		_canvas.enabled = true;
		PlayActivateAnimations();
		PlayAnimComposition();
		SetSelectedPlayerData();
	}

	protected void SetSelectedPlayerData()
	{
		CharacterData data = new CharacterData
		{
			CharacterId = UserManager.Instance.GetCharacterID(),
			PlayerLevel = UserManager.Instance.GetCharacterLevel(),
			PlayerName = PlayerPrefs.GetString("username"),
			SpecialPower1Id = 0,
			SpecialPower2Id = 0,
			SpecialPower3Id = 0
		};
		// Overwrites the UserManager level with the level of the card selected in the characters
		// panel.
		data.PlayerLevel = ParentPanelManager.CharactersPanel.GetSelectedCharacterData().GetLevel();
		// Up to three skill ids fill the special power slots in order; slots without an id stay 0.
		System.Collections.Generic.List<int> skillIds = GenerateIcons();
		if (skillIds.Count > 0)
		{
			data.SpecialPower1Id = skillIds[0];
		}
		if (skillIds.Count > 1)
		{
			data.SpecialPower2Id = skillIds[1];
		}
		if (skillIds.Count > 2)
		{
			data.SpecialPower3Id = skillIds[2];
		}
		CharacterCards[0].SetCharacterData(data, ParentPanelManager.CharactersPanel.GetSelectedCharacterData().GetInventoryInfo());
	}

	private System.Collections.Generic.List<int> GenerateIcons()
	{
		CharacterCard selectedCharacterData = ParentPanelManager.CharactersPanel.GetSelectedCharacterData();
		int level = selectedCharacterData.GetLevel();
		GameType gameType = BaseUIManager.Instance.GetGameType();
		CharacterInfoSkillParser characterInfoSkillParser = new CharacterInfoSkillParser(selectedCharacterData.CharacterInfo, gameType);
		return characterInfoSkillParser.GetSkillIds(level);
	}

	public override void Deactivate()
	{
		AudioController.Instance.StopTicking();
		// Started by name so it can be stopped by name; the menu music starts at once, not after
		// the animation.
		StartCoroutine("DeactivateWithAnimation", _animationTime);
		MainMenuMusic.Play();
	}

	private IEnumerator DeactivateWithAnimation(float waitTime)
	{
		StopAnimComposition();
		PlayDeactivateAnimations();
		yield return new WaitForSeconds(waitTime);
		_canvas.enabled = false;
		StopSearchingAnimates();
		ResetOpponentCards();
	}

	/// <summary>
	/// Plays the tick sound every 0.3 s until stopped by name; OnDestroy stops it.
	/// </summary>
	private IEnumerator TickSound()
	{
		while (true)
		{
			AudioController.Instance.PlayUISound(SoundTypes.searchingOpponentsSlotTick);
			yield return new WaitForSeconds(0.3f);
		}
	}

	public virtual void ResetOpponentCards()
	{
		for (int i = 0; i < CharacterCards.Length; i++)
		{
			CharacterCards[i].ResetCard();
		}
	}

	/// <summary>
	/// Stops cards 1, 2 and 3 one after another, _animationTime apart.
	/// </summary>
	private IEnumerator StopSearchingAnimates()
	{
		StopCoroutine("StartSearchingAnimates");
		WaitForSeconds wait = new WaitForSeconds(_animationTime);
		CharacterCards[1].StopSearchingAnimation();
		yield return wait;
		CharacterCards[2].StopSearchingAnimation();
		yield return wait;
		CharacterCards[3].StopSearchingAnimation();
	}

	public override void PlayAnimComposition()
	{
		StartCoroutine("AnimComposition");
	}

	/// <summary>
	/// In the social menu, the room size decides which opponent cards move under the friends
	/// layout. Size 2 uses only card 1, enlarged to 1.15. Size 3 adds card 2 with spacing -350, and
	/// size 4 adds card 3 with spacing 100. Otherwise the cards appear after an initial delay,
	/// staggered, and the searching tick starts with card 2.
	/// </summary>
	private IEnumerator AnimComposition()
	{
		WaitForSeconds wait = new WaitForSeconds(_animationTime + CharacterCards[1]._subAnimationTime);
		if (IsOnSocialMenu)
		{
			GameConnectionInfo gameInfo = RoomManager.instance.GetGameConnectionInfo();
			CharacterCards[1].SetIsOnSocialMenu(IsOnSocialMenu);
			CharacterCards[2].SetIsOnSocialMenu(IsOnSocialMenu);
			CharacterCards[3].SetIsOnSocialMenu(IsOnSocialMenu);
			CharacterCards[1].gameObject.transform.SetParent(friendsLayoutGroupRect.transform);
			if (gameInfo.roomsize == 2)
			{
				CharacterCards[1].SetSocialSize(1.15f);
			}
			CharacterCards[1].PlayActivateAnimation();
			yield return wait;
			if (gameInfo.roomsize > 2)
			{
				friendsLayoutGroup.spacing = -350f;
				CharacterCards[2].gameObject.transform.SetParent(friendsLayoutGroupRect.transform);
				CharacterCards[2].PlayActivateAnimation();
			}
			yield return wait;
			if (gameInfo.roomsize > 3)
			{
				friendsLayoutGroup.spacing = 100f;
				CharacterCards[3].gameObject.transform.SetParent(friendsLayoutGroupRect.transform);
				CharacterCards[3].PlayActivateAnimation();
			}
			yield break;
		}
		yield return new WaitForSeconds(_animationTime);
		CharacterCards[1].PlayActivateAnimation();
		yield return wait;
		AudioController.Instance.StartTicking();
		CharacterCards[2].PlayActivateAnimation();
		yield return wait;
		CharacterCards[3].PlayActivateAnimation();
	}

	/// <summary>
	/// Stopping by name matches the name used in PlayAnimComposition; every card except slot 0
	/// animates out.
	/// </summary>
	public override void StopAnimComposition()
	{
		StopCoroutine("AnimComposition");
		for (int i = 1; i < CharacterCards.Length; i++)
		{
			CharacterCards[i].PlayDeactivateAnimation();
		}
	}

	/// <summary>
	/// Slots marked as the local player are skipped with no wait. Each other opponent is shown one
	/// second after the previous one.
	/// </summary>
	private IEnumerator SetOpponents()
	{
		WaitForSeconds wait = new WaitForSeconds(1f);
		if (CommonButtonGameObject != null)
		{
			CommonButtonGameObject.SetActive(false);
		}
		for (int i = 1; i < characterCardDatas.Length; i++)
		{
			if (!characterCardDatas[i].isMyPlayer)
			{
				CharacterCards[i].SetOpponentData(characterCardDatas[i]);
				yield return wait;
			}
		}
	}

	private void OnDestroy()
	{
		StopCoroutine("TickSound");
		EventManager.OnCharacterDataSetted -= SetCharacterData;
	}

	/// <summary>
	/// Slot 3 is taken as the last to arrive; storing it starts the reveal of slots 1–3, whatever
	/// has been stored by then.
	/// </summary>
	public void SetCharacterData(int index, CharacterData data)
	{
		characterCardDatas[index] = data;
		if (index == 3)
		{
			StartCoroutine("SetOpponents");
		}
	}

	/// <summary>
	/// A slot whose CharacterId is 0 counts as free. The first free opponent slot takes the data
	/// and is shown at once; if none is free, the data is dropped.
	/// </summary>
	public void SetNextOpponentData(CharacterData data)
	{
		for (int i = 1; i < characterCardDatas.Length; i++)
		{
			if (characterCardDatas[i].CharacterId == 0)
			{
				characterCardDatas[i] = data;
				SetOpponentData(i);
				break;
			}
		}
	}

	private void SetOpponentData(int index)
	{
		CharacterCards[index].SetOpponentData(characterCardDatas[index]);
		CharacterCards[index].StopSearchingAnimation();
	}

	/// <summary>
	/// Only the first opponent slot with a matching UserId is reset; if nothing matches, nothing
	/// happens.
	/// </summary>
	protected void PlayerQuitFromRoom(int userId)
	{
		for (int i = 1; i < characterCardDatas.Length; i++)
		{
			if (characterCardDatas[i].UserId == userId)
			{
				ResetOpponentData(i);
				break;
			}
		}
	}

	/// <summary>
	/// Clears the slot so SetNextOpponentData sees it as free again, then resets the card and
	/// replays its opening animation.
	/// </summary>
	public virtual void ResetOpponentData(int index)
	{
		characterCardDatas[index] = default(CharacterData);
		CharacterCards[index].ResetCard();
		CharacterCards[index].OpeningAnimation();
	}

	/// <summary>
	/// Clears opponent slots 1–3 only; slot 0, the local player, keeps its data.
	/// </summary>
	protected void ResetCharacterCardDatas()
	{
		for (int i = 1; i < characterCardDatas.Length; i++)
		{
			characterCardDatas[i] = default(CharacterData);
			ResetOpponentData(i);
		}
	}
}
