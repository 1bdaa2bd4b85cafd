/// <summary>
/// First byte of a run-mode in-race packet (5002), as FunRaceSocketParser.ParseTCPRunMessage reads
/// it: jump 0x01, slide 0x02, power-up use 0x03, power-up hit 0x06.
/// </summary>
public enum GameClientMessageType
{
    ControlButton3Down = 1,
    ControlButton2Down = 2,
    ControlButton1Down = 3,
    HitPowerUp = 6
}
