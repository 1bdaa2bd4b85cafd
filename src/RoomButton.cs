/*
 * Shows how many players are online in this button's room, read from a JSON object whose rooms map
 * uses room IDs as string keys.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JsonFx.Json;

public class RoomButton : MonoBehaviour 
{
    public int typeID;
    public int roomID;
    public Text onlineText;

    public void SetOnlineText(string data)
    {
        if (onlineText == null) return;

        var json = JsonReader.Deserialize<Dictionary<string, object>>(data);
        if (json.ContainsKey("rooms"))
        {
            var roomsDict = (Dictionary<string, object>)json["rooms"];
            foreach (var room in roomsDict)
            {
                if (room.Key == roomID.ToString())
                {
                    onlineText.text = "Online: " + (int)room.Value;
                    onlineText.color = new Color(1, 1, 1, 1);
                    return;
                }
            }
        }

        // Missing data shows zero at about half opacity, instead of the full white used when the
        // room is found.
        onlineText.text = "Online: 0";
        onlineText.color = new Color(1, 1, 1, 0.5019608f);
    }
}
