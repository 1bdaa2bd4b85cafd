/*
 * Process-wide singleton holding the player's gold, diamonds, three token kinds, character, level
 * and ratings, filled from server action 170. The Set methods store a value and notify UI
 * subscribers through the matching event. The Add methods go through those setters. The "Locally"
 * methods never change a stored count; they only publish the would-be total as a data event.
 * Diamonds keep a separate running total for this, which every SetDiamondCount resets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using DataTemplates;

public class UserManager 
{
	/// <summary>
	/// ReceiverObject has to be subscribe the delegates to change its texts when user currency changing
	/// </summary>
	public delegate void CurrencySettedDelegate(int count, bool isAnimate);
	public event CurrencySettedDelegate OnSetGoldCount;
	public event CurrencySettedDelegate OnSetDiamondCount;
	public event CurrencySettedDelegate OnSetShoeCount;
	public event CurrencySettedDelegate OnSetHookCount;
	public event CurrencySettedDelegate OnSetWheelCount;
	private static readonly UserManager instance = new UserManager();

	private int goldCount;
	private int diamondCount;
	/// <summary>
	/// Running diamond total used by UpdateDiamondLocally; SetDiamondCount resets it to
	/// diamondCount.
	/// </summary>
	private int manipulatedDiamondCount;
	private int characterID;
	private int characterLevel;

	private int wheelTokenCount;
	private int shoeTokenCount;
	private int hookTokenCount;

	private int generalRating;
	private int carRating;
	private int ropeRating;
	private int runRating;

	public static UserManager Instance { 
		get {
			return instance; 
		} 
	}

	private UserManager() {
	}		

	public void GetUserInfo()
	{
        // The listener is registered before byte 170 is sent. Handling is queued to Unity's main
        // thread because it uses PlayerPrefs and SceneManager.
        SocketTCP.Instance.Listen (170, (int action, string response) => {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
            // The response must deserialize with a non-null Selo for the rating lines below.
            UserDataConfig userData = JsonConvert.DeserializeObject<UserDataConfig> (response);
                string status = userData.Status;
                if (status == "ok") 
                {
                    this.SetDiamondCount (userData.Diamond, false);
                    this.SetGoldCount (userData.Gold, false);
                    this.SetShoeTokenCount (userData.Shoe);
                    this.SetHookTokenCount (userData.Hook);
                    this.SetWheelTokenCount (userData.Wheel);

                    this.characterLevel = userData.CharacterLevel;

                    string username = userData.Username;
                    this.SetUsername (username);

                    this.characterID = userData.Characterid;

                    this.generalRating = userData.Rating;
                    this.runRating = userData.Selo.Run;
                    this.ropeRating = userData.Selo.Rope;
                    this.carRating = userData.Selo.Car;

                    // Raised after every field is stored, so handlers read the new values.
                    DataEventManager.Instance.SetDataEvent(DataEventType.USER_INFO_SETTED);

                    // The config action is removed only on success.
                    DataLoader.instance.RemoveConfigAction(170);
                } 
                else 
                {
                    string subGroup = "loading";
                    // The subgroup is "loading" in build scene 0 and "JSON" in any other scene,
                    // and the raw response becomes ErrorDetail.
                    if(SceneManager.GetActiveScene().buildIndex != 0)
                    {
                        subGroup = "JSON";
                    }
                    DataEventManager.Instance.SetDataEvent(DataEventType.ERROR, new DataEventArgs()
                    {
                        extraInfo = new ErrorDataStruct()
                        {
                            Subgroup = subGroup,
                            ActionNumber = "170",
                            FunctionName = "UserManager.GetUserInfo",
                            ErrorDetail = response
                        }
                    });
                }
            });
        }, false);

		SocketTCP.Instance.SendByte (170);

	}

	/// <summary>
	/// Getters
	/// </summary>
	public string GetUsername()
	{
		// Returns an empty string when the key was never set.
		return PlayerPrefs.GetString("username");
	}
	private void SetUsername(string username)
	{
		PlayerPrefs.SetString("username", username);
	}

	public string GetPassword()
	{
		return PlayerPrefs.GetString("password");
	}

	public int GetGoldCount () 
	{
		return goldCount;
	}

	public int GetDiamondCount()
	{
		return diamondCount;
	}

	public int GetWheelTokenCount()
	{
		return wheelTokenCount;
	}

	public int GetShoeTokenCount()
	{
		return shoeTokenCount;
	}

	public int GetHookTokenCount()
	{
		return hookTokenCount;
	}

	public int GetCharacterLevel()
	{
		return characterLevel;
	}

	public int GetCharacterID()
	{
		return characterID;
	}

	public int GetRunRating()
	{
		return runRating;
	}

	public int GetRopeRating()
	{
		return ropeRating;
	}

	public int GetCarRating()
	{
		return carRating;
	}

	public void SetCharacterID(int id)
	{
		this.characterID = id;
	}

	public void SetCharacterLevel (int level) 
	{
		this.characterLevel = level;
	}

	/// <summary>
	/// Setters
	/// </summary>
	public void SetGoldCount(int count, bool isAnimate)
	{
		// The count is stored before subscribers are called, so a handler calling GetGoldCount
		// sees the new value.
		goldCount = count;
		if(OnSetGoldCount != null)
		{
			OnSetGoldCount(count, isAnimate);
		}
	}

	public void SetDiamondCount(int count, bool isAnimate)
	{
		diamondCount = count;
		// Resyncs the running total used by UpdateDiamondLocally.
		manipulatedDiamondCount = diamondCount;
		
		if(OnSetDiamondCount != null)
		{
			OnSetDiamondCount(count, isAnimate);
		}
	}

	public void SetWheelTokenCount(int count)
	{
		wheelTokenCount = count;
		
		if(OnSetWheelCount != null)
		{
			// Token setters always pass isAnimate false to subscribers.
			OnSetWheelCount(count, false);
			
		}
	}

	public void SetHookTokenCount(int count)
	{
		hookTokenCount = count;
		
		if(OnSetHookCount != null)
		{
			OnSetHookCount(count, false);
			
		}
	}

	public void SetShoeTokenCount(int count)
	{
		shoeTokenCount = count;
		
		if(OnSetShoeCount != null)
		{
			OnSetShoeCount(count, false);
			
		}
	}

	public void SetRunRating(int count)
	{
		runRating = count;
	}

	public void SetRopeRating(int count)
	{
		ropeRating = count;
	}

	public void SetCarRating(int count)
	{
		carRating = count;
	}

	/// <summary>
	/// Add Currencies To User Manager When User Earning Currencies In The Game.
	/// </summary>
	public void AddGold(int count, bool isAnimate)
	{
		// Example: 100 gold plus 25 stores and announces 125.
		goldCount += count;
		this.SetGoldCount (goldCount, isAnimate);
	}

	public void DecreaseDiamondCount(int cost)
	{
		int totalDiamond = this.diamondCount;
		// The result is not clamped: 10 diamonds minus a cost of 15 gives −5.
		totalDiamond -= cost;
		this.SetDiamondCount(totalDiamond, false);
	}

	public void AddDiamond (int count, bool isAnimate)
	{
		diamondCount += count;
		this.SetDiamondCount (diamondCount, isAnimate);
	}

	public void AddShoeToken(int count, bool isAnimate = false)
	{
		// Goes through the setter so OnSetShoeCount fires.
		shoeTokenCount += count;
		this.SetShoeTokenCount (shoeTokenCount);
	}

	public void AddHookToken(int count, bool isAnimate = false)
	{
		hookTokenCount += count;
		this.SetHookTokenCount (hookTokenCount);
	}

	public void AddWheelToken(int count, bool isAnimate = false)
	{
		wheelTokenCount += count;
		this.SetWheelTokenCount (wheelTokenCount);
	}

	private void OnAppClosed()
	{
	}

	public int GetPlayerRating()
	{
		return this.generalRating;
	}

	public void UpdateGoldLocally(int earnedValue)
	{
		// The stored gold is untouched, so totals do not build up: with 100 gold, two calls of 20
		// each announce 120.
		int newGoldValue = GetGoldCount();
		newGoldValue += earnedValue;

		DataEventManager.Instance.SetDataEvent(DataEventType.GOLD_COUNT_SETTED, new DataEventArgs()
			{
				IntegerValue = newGoldValue
			}
		);
	}

	public void UpdateDiamondLocally(int earnedValue)
	{
		// Unlike gold and tokens, this builds up: with 100 diamonds, two calls of 20 announce 120
		// and then 140, until the next SetDiamondCount.
		manipulatedDiamondCount += earnedValue;
		
		DataEventManager.Instance.SetDataEvent(DataEventType.DIAMOND_COUNT_SETTED, new DataEventArgs()
			{
				IntegerValue = manipulatedDiamondCount
			}
		);
	}

	public void UpdateShoeTokenLocally(int earnedValue)
	{
		// Same non-accumulating pattern as gold: the stored token count plus the earned value,
		// with nothing stored.
		int newTokenValue = GetShoeTokenCount();
		newTokenValue += earnedValue;

		DataEventManager.Instance.SetDataEvent(DataEventType.SHOE_COUNT_SETTED, new DataEventArgs()
			{
				IntegerValue = newTokenValue
			}
		);
	}

	public void UpdateHookTokenLocally(int earnedValue)
	{
		int newTokenValue = GetHookTokenCount();
		newTokenValue += earnedValue;

		DataEventManager.Instance.SetDataEvent(DataEventType.HOOK_COUNT_SETTED, new DataEventArgs()
			{
				IntegerValue = newTokenValue
			}
		);
	}

	public void UpdateWheelTokenLocally(int earnedValue)
	{
		int newTokenValue = GetWheelTokenCount();
		newTokenValue += earnedValue;

		DataEventManager.Instance.SetDataEvent(DataEventType.WHEEL_COUNT_SETTED, new DataEventArgs()
			{
				IntegerValue = newTokenValue
			}
		);
	}
}
