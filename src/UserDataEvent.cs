/*
 * JSON record for one analytics event. It holds a user, currency, character and rating snapshot,
 * plus four generic Type/Name/Value property slots. JsonProperty fixes every serialized key to the
 * field name. LogData prints the serialized form. ResetCommonFields empties only Group, SubGroup
 * and the twelve property slots, leaving identity, time, currency and rating fields as they were.
 * UserDataManager fills Hash from this same JSON before sending.
 */
using System;
using Newtonsoft.Json;

[Serializable]
public class UserDataEvent
{

	[JsonProperty("Hash")]
	public string Hash;

	[JsonProperty("UserId")]
	public long UserId;

	[JsonProperty("Group")]
	public string Group;

	[JsonProperty("SubGroup")]
	public string SubGroup;

	[JsonProperty("EventDateTimeStamp")]
	public string EventDateTimeStamp;

    [JsonProperty("EventDateTime")]
    public string EventDateTime;

    [JsonProperty("EventDate")]
    public string EventDate;

    [JsonProperty("Gold")]
    public int Gold;

    [JsonProperty("Diamond")]
    public int Diamond;

    [JsonProperty("Shoe")]
    public int Shoe;

    [JsonProperty("Wheel")]
    public int Wheel;

    [JsonProperty("Hook")]
    public int Hook;

    [JsonProperty("CharacterId")]
    public int CharacterId;

    [JsonProperty("CharacterLevel")]
    public int CharacterLevel;

    [JsonProperty("ABGroup")]
    public int ABGroup;

    [JsonProperty("UserStartDate")]
    public string UserStartDate;

    [JsonProperty("Country")]
    public string Country;

    [JsonProperty("Server")]
    public string Server;

    [JsonProperty("SessionId")]
    public int SessionId;

    [JsonProperty("AppVersion")]
    public int AppVersion;

    [JsonProperty("Device")]
    public int Device;

    [JsonProperty("Property1Type")]
    public string Property1Type;

    [JsonProperty("Property1Name")]
    public string Property1Name;

    [JsonProperty("Property1Value")]
    public string Property1Value;

    [JsonProperty("Property2Type")]
    public string Property2Type;

    [JsonProperty("Property2Name")]
    public string Property2Name;

    [JsonProperty("Property2Value")]
    public string Property2Value;

    [JsonProperty("Property3Type")]
    public string Property3Type;

    [JsonProperty("Property3Name")]
    public string Property3Name;

    [JsonProperty("Property3Value")]
    public string Property3Value;

    [JsonProperty("Property4Type")]
    public string Property4Type;

    [JsonProperty("Property4Name")]
    public string Property4Name;

    [JsonProperty("Property4Value")]
    public string Property4Value;

    [JsonProperty("SeloRun")]
    public int SeloRun;

    [JsonProperty("SeloRope")]
    public int SeloRope;

    [JsonProperty("SeloCar")]
    public int SeloCar;

    [JsonProperty("PlayerRating")]
    public int PlayerRating;

    /// <summary>
    /// Serializes the whole event on each call and prints it between two marker lines under the
    /// analytics log type; the color tags are rich-text markup for the Unity console.
    /// </summary>
    public void LogData()
    {
        FunRaceLogger.PrintLog(ELogType.analytics, "<color=green>DATA EVENT DEBUG START</color>");
        FunRaceLogger.PrintLog(ELogType.analytics, GetJsonString());
        FunRaceLogger.PrintLog(ELogType.analytics, "<color=green>DATA EVENT DEBUG END</color>");
    }

	public string GetJsonString()
	{
		// Json.NET writes every public field under its JsonProperty key; string fields left null
		// appear as JSON null.
		return JsonConvert.SerializeObject(this);
	}

	public void ResetCommonFields()
	{
		// Fields are set to empty strings, not null, so after a reset they serialize as "" instead
		// of null.
		Group = string.Empty;
		SubGroup = string.Empty;
		Property1Type = string.Empty;
		Property1Name = string.Empty;
		Property1Value = string.Empty;
		Property2Type = string.Empty;
		Property2Name = string.Empty;
		Property2Value = string.Empty;
		Property3Type = string.Empty;
		Property3Name = string.Empty;
		Property3Value = string.Empty;
		Property4Type = string.Empty;
		Property4Name = string.Empty;
		Property4Value = string.Empty;
	}
}
