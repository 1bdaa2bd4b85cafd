using FunRaceCommons;

/// <summary>
/// Reward codes as the server sends them; each token has two names (ShoeToken is RunToken,
/// HookToken is RopeToken, WheelToken is CarToken).
/// </summary>
public enum RewardType
{
    Chest = GameServerCommons.CHEST_REWARD,
    Gold = GameServerCommons.GOLD_REWARD,
    Diamond = GameServerCommons.DIAMOND_REWARD,
    ShoeToken = GameServerCommons.RUN_TOKEN_REWARD,
    HookToken = GameServerCommons.ROPE_TOKEN_REWARD,
    WheelToken = GameServerCommons.CAR_TOKEN_REWARD,
    RunToken = ShoeToken,
    RopeToken = HookToken,
    CarToken = WheelToken
}
