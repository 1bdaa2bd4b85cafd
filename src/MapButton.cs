using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JsonFx.Json;

public class MapButton : MonoBehaviour 
{
    public int roomID;
    public Text onlineText;


    Image image;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    public void SetBGSprite(int count)
    {
    }

    public void SetOnlineText(string data)
    {
        if (onlineText == null) return;

        var json = JsonReader.Deserialize<Dictionary<string, object>>(data);
        if (json.ContainsKey("rooms"))
        {
            var roomsDict = (Dictionary<string, object>)json["rooms"];
            foreach (var room in roomsDict)
            {
                // Keys match the decimal text of roomID, e.g. "12" for room 12.
                if (room.Key == roomID.ToString())
                {
                    // Unboxing throws unless the count was boxed as int.
                    onlineText.text = "Online: " + (int)room.Value;
                    onlineText.color = new Color(1, 1, 1, 1);
                    return;
                }
            }
        }

        // Reached with no rooms entry or no match: zero at alpha 128/255.
        onlineText.text = "Online: 0";
        onlineText.color = new Color(1, 1, 1, 0.5019608f);
    }
}
