/// <summary>
/// Holds two text fields, an icon sprite and a message for one entry.
/// </summary>
public struct GameFlowInfoStruct
{
    public string LeftText;
    public string RightText;
    public UnityEngine.Sprite Icon;
    public string Message;
}
