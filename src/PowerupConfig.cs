/*
 * Holds the power-up configuration in a single static instance. CheckForNewVersion compares the
 * server's version with the cached one. On a mismatch it requests fresh data over the socket and
 * parses the reply on the main thread; otherwise it parses the locally saved text. ParseConfig
 * deserializes into config and records the result. GetPowerupID then maps a config entry id to a
 * game type and power ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

public class PowerupConfig
{
    public PwrConfig config;

    private ConfigController powerConfigController;

    /// <summary>
    /// The same action number is used to listen, to send the request, and as the key removed from
    /// DataLoader after parsing.
    /// </summary>
    private const int powerupConfigAction = 164;
    private static readonly PowerupConfig instance = new PowerupConfig();

    private PowerupConfig()
    {
        powerConfigController = new ConfigController("powerConfig", "powerConfig.txt");
    }

    public static PowerupConfig Instance
    {
        get
        {
            return instance;
        }
    }


    public void CheckForNewVersion(uint serverVersion)
    {
        if (serverVersion != powerConfigController.configVersion)
        {
            GetPowerupConfig();
        }
        else
        {
            // The local path also passes true, so the cached text is saved again, its version
            // reassigned and its status checked.
            ParseConfig(powerConfigController.LoadConfig(), true);
        }
    }
    private void GetPowerupConfig()
    {
        // The listener is registered before the request is sent. The reply is handed to
        // UnityMainThreadDispatcher, so parsing runs on the main thread.
        SocketTCP.Instance.Listen(powerupConfigAction, (int action, string response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(new Action(()=> { ParseConfig(response, true); }));
        }, false);
        SocketTCP.Instance.SendByte(powerupConfigAction);
        
    }

    private void ParseConfig(string response, bool fromServer)
    {
        // Replaces config wholesale on every parse.
        config = JsonConvert.DeserializeObject<PwrConfig>(response);

        if (fromServer)
        {
            powerConfigController.SaveConfig(response);
            powerConfigController.configVersion = config.version;

            // Requires status to be present in the JSON; any value other than "ok" raises an error
            // data event that carries the raw response.
            if (!config.status.Equals("ok"))
            {
                DataEventManager.Instance.SetDataEvent(DataEventType.ERROR, new DataEventArgs()
                {
                    extraInfo = new ErrorDataStruct()
                    {
                        Subgroup = "loading",
                        FunctionName = "PowerUpConfig.ParseConfig",
                        ActionNumber = "" + powerupConfigAction,
                        ErrorDetail = response
                    }
                });
            }
        }
        // Runs on both the server and local paths, so the loader stops tracking this action either
        // way.
        DataLoader.instance.RemoveConfigAction(powerupConfigAction);
    }

    /// <summary>
    /// Linear scan in which the first matching id wins. On a miss it returns false with
    /// GameType.Run and -1. config must already be parsed.
    /// </summary>
    public bool GetPowerupID(int id, out GameType gameType, out int powerID)
    {
        for (int i = 0; i < config.powers.Count;i++)
        {
            if (config.powers[i].id == id)
            {
                gameType = (GameType)config.powers[i].gametype;
                powerID = config.powers[i].pwrid;
                return true;
            }
        }
        gameType = GameType.Run;
        powerID = -1;
        return false;
    }
}

/// <summary>
/// Deserialization target whose field names match the JSON keys. The constructor's empty list keeps
/// powers usable when the JSON omits it.
/// </summary>
public class PwrConfig
{
    public List<PConfig> powers;
    public string status;
    public uint version;
    public PwrConfig()
    {
        powers = new List<PConfig>();
    }
}

/// <summary>
/// One power entry; gametype is cast to GameType and pwrid is returned as the power ID by
/// GetPowerupID.
/// </summary>
public class PConfig
{
    public int id;
    public string name;
    public int gametype;
    public int pwrid;
    public bool ishitobj;
    public string powerconfigs;

    public class Config
    {
        public string desttime;
        public Config() { }
    }
}
