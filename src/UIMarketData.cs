/*
 * Builds sample market data. Random chests and rewards are serialized to JSON with Newtonsoft,
 * then rebuilt field by field from the parsed JSON. All of this happens in the constructor, so
 * GetMarketData returns the rebuilt copy, not the generated one.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;


public class UIMarketData
{
    private MarketData _generatedMarketData;
    private string _marketDataString;
    private MarketData _marketData;
    public UIMarketData()
    {
        GenerateRandomMarketData();
        SerializeMarketData();
        DeserializedMarketData();
    }

    void GenerateRandomMarketData()
    {
        _generatedMarketData = new MarketData();
        // Unity's integer Random.Range excludes the maximum, so this makes 3 to 19 chests.
        _generatedMarketData.Chests = new ChestData[Random.Range(3, 20)];

        for (int i = 0; i < _generatedMarketData.Chests.Length; i++)
        {
            _generatedMarketData.Chests[i] = GenerateRandomChestData();
        }
    }

    ChestData GenerateRandomChestData()
    {
        // Ids fall in 0 to 14999, types in 0 to 3 cast to EChestType, and values in 20 to 499; all
        // are stored as strings except the type.
        ChestData chestData = new ChestData()
        {
            Id = Random.Range(0, 15000).ToString(),
            Type = (EChestType)Random.Range(0, 4),
            Info = "Lorem Ipsum Dolar Amet",
            Value = Random.Range(20, 500).ToString(),
            ChestReward = GenerateRandomRewardData()
        };

        return chestData;
    }

    CReward GenerateRandomRewardData()
    {
        CReward reward = new CReward();
        // Coin falls in 100 to 9999 and diamond in 10 to 99, both kept as strings.
        reward.Coin = Random.Range(100, 10000).ToString();
        reward.Diamond = Random.Range(10, 100).ToString();
        return reward;
    }

    void SerializeMarketData()
    {
        _marketDataString = JsonConvert.SerializeObject(_generatedMarketData, Formatting.None);
    }

    void DeserializedMarketData()
    {
        _marketData = new MarketData();

        JObject marketJson = JObject.Parse(_marketDataString);
        JArray chests = (JArray)marketJson.GetValue("Chests");

        // The array is sized from the parsed JSON, so it matches the generated chest count.
        _marketData.Chests = new ChestData[chests.Count];
        for (int i = 0; i < chests.Count; i++)
        {
            ChestData chestData = new ChestData();
            chestData.Id = chests[i].SelectToken("Id").Value<string>();
            // With no custom converter, Newtonsoft writes the enum as its number. It is read back
            // as a string and converted to an int before the cast.
            chestData.Type = (EChestType)System.Convert.ToInt32(chests[i].SelectToken("Type").Value<string>());
            chestData.Info = chests[i].SelectToken("Info").Value<string>();
            chestData.Value = chests[i].SelectToken("Value").Value<string>();

            chestData.ChestReward = new CReward()
            {
                Coin = chests[i].SelectToken("ChestReward").SelectToken("Coin").Value<string>(),
                Diamond = chests[i].SelectToken("ChestReward").SelectToken("Diamond").Value<string>()
            };

            _marketData.Chests[i] = chestData;
        }
    }

    public MarketData GetMarketData()
    {
        return _marketData;
    }
}

public class MarketData
{
   public ChestData[] Chests;
}

public class ChestData
{
    public string Id;
    public EChestType Type = EChestType.bronze;
    public string Info;
    public string Value;
    public CReward ChestReward;
}

public class CReward
{
    public string Coin;
    public string Diamond;
}
