using System;

/// <summary>
/// One socket listener: the action it waits for and its callback, for bytes (format 1) or for JSON (formats
/// 3 and 4); a once listener is removed after its first call.
/// </summary>
public class CallbackListener
{
    public int action;
    public Action<int, byte[], int> callbackByte;
    public Action<int, string> callbackJSON;
    public bool once;
}
