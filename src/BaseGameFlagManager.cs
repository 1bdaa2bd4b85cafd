/// <summary>
/// Game phase stored as bit flags in a uint. Each named phase occupies its own bit, so more than
/// one can be set at the same time.
/// </summary>
public class BaseGameFlagManager
{
    public const uint CLEAR = 0x00000000; //for now we have only single bit flag more can be used if needed
	public const uint WAITING_TO_START = 1; //we are at connection state or waiting state
    public const uint IN_GAME = 2; //this means that game has started and race has began
    public const uint FINISHED_GAME = 4; //this mean that we are done with game
    
    private uint flag;

	public BaseGameFlagManager()
	{
		AssignValueToFlag(CLEAR);
	}
    //Get Methods:
    public uint GetFlag()
    {
        return flag;
    }
    //Modify methods:
    public void AssignValueToFlag(uint value)
    {
        flag = value;
    }

    public bool CheckIsSet(uint value)
    {
        // True only when every bit of value is set. Passing CLEAR (0) always returns true.
        if((flag & value) == value)
        {
            return true;
        }
        return false;
    }

    public void SetValue(uint value)
    {
        if(!CheckIsSet(value))
        {
            flag |= value;
        }
    }

    public void ClearValue(uint value)
    {
        // The guard makes the XOR behave as a clear. Without it, clearing an unset bit would
        // toggle that bit on.
        if(CheckIsSet(value))
        {
            flag ^= value;
        }
    }

    public override string ToString()
    {
        // Only exact single values are named, so a combination such as IN_GAME together with
        // FINISHED_GAME prints "UNKNOWN".
        switch(flag)
        {
            case CLEAR:
                return "FLAG CLEAR";
            case WAITING_TO_START:
                return "FLAG WAITING_TO_START";
            case IN_GAME:
                return "FLAG IN_GAME";
            case FINISHED_GAME:
                return "FLAG FINISHED_GAME";
        }
        return "UNKNOWN";
    }
}
