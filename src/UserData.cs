/*
 * Serializable per-player save record held and persisted by UserDataManager. It stores play counts
 * per GameType, tutorial progress, and lists of unseen characters, upgrade-seen flags and used
 * powerups. The Add methods never check for duplicates, and lookups scan the whole list. The
 * test-clear methods empty a list and save right away through UserDataManager.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class UserData {
	public bool HasAccount;
	public int[] ModePlayCounts;
	public string ServiceId;
	public string IdfaId;

	public List<CharacterSeenData> CharacterSeen;
	public List<CharacterUpgradeSeenData> CharacterUpgradeSeen;
	public List<PowerupUsageData> PowerupUsage;

	public TutorialData TutorialInfo;

	public UserData()
	{
		HasAccount = false;
		// One slot for each GameType name, so play counts are indexed by the enum's integer value.
		int modeCount = Enum.GetNames(typeof(GameType)).Length;
		ModePlayCounts = new int[modeCount];
		TutorialInfo = new TutorialData();
		PowerupUsage = new List<PowerupUsageData>();
		CharacterSeen = new List<CharacterSeenData>();
		CharacterUpgradeSeen = new List<CharacterUpgradeSeenData>();
	}

	//For TestFlight
	public void TurnOnTutorial()
	{
		// release and testFlight set TestFlightTutorialPlayed to true, debug sets it to false, and
		// any other server type leaves it as it was. When LoadUserData turns the tutorial on
		// because the flag was false on release, the flag becomes true in memory. It carries into
		// the next run only once SaveUserData writes it.
		TutorialInfo.CompletedTutorialModulIds.Clear();
		TutorialInfo.IsTutorialCompleted = false;

		if(SocketTCP.Instance.serverType == ServerType.release || SocketTCP.Instance.serverType == ServerType.testFlight)
		{
			TutorialInfo.TestFlightTutorialPlayed = true;
		}

		if(SocketTCP.Instance.serverType == ServerType.debug)
		{
			TutorialInfo.TestFlightTutorialPlayed = false;
		}
	}

	public void TurnOffTutorial()
	{
		// AddCompletedTutorial skips ids already present, so calling this repeatedly adds no
		// duplicates.
		TutorialInfo.AddCompletedTutorial(EMenu.main);
		TutorialInfo.AddCompletedTutorial(EMenu.play);
		TutorialInfo.AddCompletedTutorial(EMenu.characters);
		TutorialInfo.AddCompletedTutorial(EMenu.runInGame);
		TutorialInfo.AddCompletedTutorial(EMenu.ropeInGame);
		TutorialInfo.AddCompletedTutorial(EMenu.carInGame);
		TutorialInfo.IsTutorialCompleted = true;
	}

	//Count Of Games
	public void AddPlayCount(GameType gameType)
	{
		// Relies on GameType values running from 0 to count−1; a value out of that range throws
		// IndexOutOfRangeException.
		ModePlayCounts[(int)gameType]++;
	}
	public int GetPlayCount(GameType gameType)
	{
		return ModePlayCounts[(int)gameType];
	}

	//Character Unlocked / Seen Data
	public void AddUnSeenCharacter(int id, bool seen)
	{
		CharacterSeenData cs = new CharacterSeenData();
		cs.Id = id;
		cs.Seen = seen;
		// Adds an entry every time, so the same id can appear more than once.
		CharacterSeen.Add(cs);
	}
	public bool GetCharacterSeen(int charID)
	{
		bool seen = true;
		// Any entry with the id makes the result false, whatever its Seen flag. An id with no
		// entry returns true.
		for(int i = 0; i < CharacterSeen.Count; i++)
		{
			if(CharacterSeen[i].Id == charID)
			{
				seen = false;
			}
		}
		return seen;
	}
	public void RemoveCharacterSeen(int charID)
	{
		for(int i = 0; i < CharacterSeen.Count; i++)
		{
			if(CharacterSeen[i].Id == charID)
			{
				CharacterSeen.Remove(CharacterSeen[i]);
			}
		}
	}

	//Charater Upgrade Unlocked / Seen Data
	public void AddUnSeenCharacterUpgrade(int id, bool seen)
	{
		CharacterUpgradeSeenData cus = new CharacterUpgradeSeenData();
		cus.Id = id;
		cus.UpgradeSeen = seen;
		CharacterUpgradeSeen.Add(cus);
	}
	public void ChangeCharacterUpgradeSeen(int charID, bool seen)
	{
		// Updates every entry with the id; an id with no entry changes nothing.
		for(int i = 0; i < CharacterUpgradeSeen.Count; i++)
		{
			if(CharacterUpgradeSeen[i].Id == charID)
			{
				CharacterUpgradeSeen[i].UpgradeSeen = seen;
			}
		}
	}

	public bool GetIsCharacterUpgradeLogged(int charID)
	{
		bool data = false;

		// True if at least one entry has the id, regardless of its UpgradeSeen value.
		for(int i = 0; i < CharacterUpgradeSeen.Count; i++)
		{
			if(CharacterUpgradeSeen[i].Id == charID)
			{
				data = true;
			}
		}

		return data;
	}

	public bool GetCharacterUpgradeSeen(int charID)
	{
		bool seen = true;
		// An id with no entry returns true; with duplicate entries, the last match decides.
		for(int i = 0; i < CharacterUpgradeSeen.Count; i++)
		{
			if(CharacterUpgradeSeen[i].Id == charID)
			{
				seen = CharacterUpgradeSeen[i].UpgradeSeen;
			}
		}
		return seen;
	}
	public void RemoveCharacterUpgradeSeen(int charID)
	{
		for(int i = 0; i < CharacterUpgradeSeen.Count; i++)
		{
			if(CharacterUpgradeSeen[i].Id == charID)
			{
				CharacterUpgradeSeen.Remove(CharacterUpgradeSeen[i]);
			}
		}
	}

	public void TestClearUpgradeSeen()
	{
		CharacterUpgradeSeen.Clear();
		UserDataManager.Instance.SaveUserData();
	}

	//Was the upgrade of powerup used at least one sime
	public void AddNewPowerupUsed(int charId, int powerupId)
	{
		// Always appends a new record marked used, even for a pair already recorded.
		PowerupUsageData pudata = new PowerupUsageData();
		pudata.CharId = charId;
		pudata.PowerupId = powerupId;
		pudata.isUsed = true;
		PowerupUsage.Add(pudata);
	}
	public bool GetPowerupUsed(int charId, int powerupId)
	{
		bool isUsed = false;
		// The last matching record decides; a pair with no record returns false.
		foreach(var pu in PowerupUsage)
		{
			if(pu.CharId == charId && pu.PowerupId == powerupId)
			{
				isUsed = pu.isUsed;
			}
		}
		return isUsed;
	}
	public void TestClearPowerupNew()
	{
		PowerupUsage.Clear();
		UserDataManager.Instance.SaveUserData();
	}

	//All tutorial required steps completed
	public bool GetAllTutorialModulesCompleted()
	{
		// Checks the six module ids directly and does not read IsTutorialCompleted.
		return TutorialInfo.CompletedTutorialModulIds.Contains((int)EMenu.main) &&
		       TutorialInfo.CompletedTutorialModulIds.Contains((int)EMenu.play) &&
		       TutorialInfo.CompletedTutorialModulIds.Contains((int)EMenu.characters) &&
		       TutorialInfo.CompletedTutorialModulIds.Contains((int)EMenu.runInGame) &&
		       TutorialInfo.CompletedTutorialModulIds.Contains((int)EMenu.ropeInGame) &&
		       TutorialInfo.CompletedTutorialModulIds.Contains((int)EMenu.carInGame);
	}
}


[Serializable]
public class TutorialData 
{
	/// <summary>
	/// Holds EMenu values cast to int.
	/// </summary>
	public List<int> CompletedTutorialModulIds;
	public bool IsTutorialCompleted;
	public int CurrentTutorialStep;
	public bool TestFlightTutorialPlayed;

	public TutorialData()
	{
		CompletedTutorialModulIds = new List<int>();
	}

	public void AddCompletedTutorial(EMenu tutorial)
	{
		// A null list or an id already present leaves the list unchanged.
		if(CompletedTutorialModulIds != null && !CompletedTutorialModulIds.Contains((int)tutorial))
		{
			CompletedTutorialModulIds.Add ((int)tutorial);
		}
	}

	public bool ContainsTutorialId(EMenu tutorial)
	{
		bool contains = false;
		// A null list counts as not completed.
		if(CompletedTutorialModulIds != null && CompletedTutorialModulIds.Contains((int)tutorial))
		{
			contains = true;
		}
		return contains;
	}
}

[Serializable]
public class CharacterSeenData
{
	public int Id;
	public bool Seen;
}

[Serializable]
public class CharacterUpgradeSeenData
{
	public int Id;
	public bool UpgradeSeen;
}

[Serializable]
public class PowerupUsageData
{
	public int CharId;
	public int PowerupId;
	public bool isUsed;
}
