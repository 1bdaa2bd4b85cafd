using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the ids and online label for one room entry in the UI.
/// </summary>
public class RoomButton : MonoBehaviour 
{
    public int typeID;
    public int roomID;
    public Text onlineText;
}
