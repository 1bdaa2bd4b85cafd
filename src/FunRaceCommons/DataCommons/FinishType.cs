namespace FunRaceCommons.DataCommons
{
    /// <summary>
    /// Some values differ from their field names (PacketLoss holds "PlayerPacketLoss"), so compare
    /// against the constant's value and not its name.
    /// </summary>
    public static class FinishType
    {
        public const string Dicconnect  = "PlayerDisconnect";
        public const string TimeUp      = "TimeUp";
        public const string PacketLoss  = "PlayerPacketLoss";
        public const string Hack        = "Hack";
        public const string AFKPosition = "AFKPosition";
        public const string AFKButton   = "AFKButton";
        public const string Troll       = "Troll";
    }
}
