/*
 * Holds per-game-mode power-up weight tables, fetched from the server as action 167 and cached
 * locally. CheckForNewVersion chooses between the cache and a server request. Either path ends in
 * ParseConfig, which deserializes the outer list and then decodes each entry's embedded JSON
 * string into position tables. It also saves the data with its version and clears the pending
 * action in DataLoader. Readers then look tables up by game mode and by finishing position.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class PowerupWeightConfig
{
    public PWeight config;
    private ConfigController powerWeightConfigController;
    private PowerupWeightConfig()
    {
        powerWeightConfigController = new ConfigController("powerWeightConfig", "powerWeightConfig.txt");
    }

    public class PWeight
    {
        public List<RatiosPwr> ratios;
        public uint version;
        public string status;

        public PWeight()
        {
            ratios = new List<RatiosPwr>();
        }
    }

    public class RatiosPwr
    {
        public int gameid;
        /// <summary>
        /// The field is private but marked for Json.NET, so the raw nested JSON string is still
        /// filled in and read back through GetJsonString. jsonRatio is ignored by the serializer
        /// and is set only by ParseConfig.
        /// </summary>
        [JsonProperty("jsonratios")]
        private string jsonratios;
        [JsonIgnore]
        public PositionRatios jsonRatio;
        
        public RatiosPwr()
        {
        }

        public string GetJsonString()
        {
            return jsonratios;
        }
    }

    public class PositionRatios
    {
        public List<PowerupRatios> positions;

        public PositionRatios()
        {
            positions = new List<PowerupRatios>();
        }

        /// <summary>
        /// Matches the position field, not the list index. The first match wins, and null means
        /// there is no table for that position.
        /// </summary>
        public PowerupRatios GetRatiosByIndex(int position)
        {
            foreach (var ratios in positions)
            {
                if (ratios.position == position)
                {
                    return ratios;
                }
            }

            return null;
        }
    }
    
    public class PowerupRatios
    {
        public int position;
        public List<Powerup> firstHalfRatios;
        public List<Powerup> secondHalfRatios;
        public PowerupRatios()
        {
            firstHalfRatios = new List<Powerup>();
            secondHalfRatios = new List<Powerup>();
        }
    }

    public class Powerup
    {
        public int pwrID;
        public int ratio;
        public Powerup()
        {
        }
    }
    public void CheckForNewVersion(uint serverVersion)
    {
        // Double negative: the cache is used only when the server version equals the stored one
        // and the cache is non-empty. A different version or an empty cache requests fresh data.
        if (!(serverVersion != powerWeightConfigController.configVersion))
        {
            string loadedConfig = powerWeightConfigController.LoadConfig();
            if (string.IsNullOrEmpty(loadedConfig))
            {
                GetPowerupWeightConfig();
            }
            else
            {
                // Cached text is also parsed with fromServer true, so it is saved again and its
                // version is rewritten.
                ParseConfig(loadedConfig, true);
            }
        }
        else
        {
            GetPowerupWeightConfig();
        }
    }

    private const int powerupWeightConfigAction = 167;
    
    private void GetPowerupWeightConfig() {
        // Listens first and then sends the request for action 167. The reply is queued through
        // UnityMainThreadDispatcher instead of being parsed inside the socket callback.
        Singleton<SocketTCP>.Instance.Listen(powerupWeightConfigAction, new System.Action<int, string>((action, response) => {
            UnityMainThreadDispatcher.Instance().Enqueue(() => {
                ParseConfig(response, true);
            });
        }), false);
        Singleton<SocketTCP>.Instance.SendByte(powerupWeightConfigAction);
    }
    
    private void ParseConfig(string response, bool fromServer) {
        config = JsonConvert.DeserializeObject<PWeight>(response);
        foreach (var ratio in config.ratios)
        {
            ratio.jsonRatio = JsonConvert.DeserializeObject<PositionRatios>(ratio.GetJsonString());
        }
        if (fromServer) {
            powerWeightConfigController.SaveConfig(response);
            powerWeightConfigController.configVersion = config.version;
            // A status other than ok is reported as a loading error, but the parsed config, the
            // cache and the version are all kept.
            if (!config.status.Equals("ok"))
            {
                DataEventManager.Instance.SetDataEvent(DataEventType.ERROR,
                    new DataEventArgs()
                    {
                        extraInfo = new ErrorDataStruct()
                        {
                            Subgroup = "loading",
                            FunctionName = "PowerupWeightConfig.ParseConfig",
                            ActionNumber = powerupWeightConfigAction.ToString(),
                            ErrorDetail = response
                        }
                    });
            }
        }
        // Runs on every parse, whether cached or fetched, to tell DataLoader this config step is
        // done.
        DataLoader.instance.RemoveConfigAction(powerupWeightConfigAction);
    }

    public List<RatiosPwr> GetPowerupRatios()
    {
        return config.ratios;
    }

    /// <summary>
    /// Compares gameid with the enum's integer value and returns the first match's decoded tables,
    /// or null when the mode has no entry.
    /// </summary>
    public PositionRatios GetRatiosByGameMode(GameType gameType)
    {
        foreach (var ratio in config.ratios)
        {
            if (ratio.gameid == (int)gameType)
            {
                return ratio.jsonRatio;
            }
        }

        return null;
    }
    
    
    
    /// <summary>
    /// Built when the class is first touched, so the cache controller exists before any version
    /// check runs.
    /// </summary>
    private static readonly PowerupWeightConfig instance = new PowerupWeightConfig();
    
    public static PowerupWeightConfig Instance
    {
        get 
        {
            return instance;
        }
    }
}
