/*
 * Singleton that builds and drives the race-progress ruler. It creates one RulerItem per player
 * from a prefab, places it under the container, and gives it a head icon looked up from lobby
 * data. Later it refreshes every marker's position and rank, or tints a single marker found by
 * player ID. Instance holds whichever RulerManager last ran Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class RulerManager : MonoBehaviour
{
    public static RulerManager Instance;

    public GameObject RulerObjectPrefab;
    public GameObject RulerObjectContainer;
    public CharacterSkinDataMenu HeadIcons;
    public List<RulerItem> items;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Creates one ruler marker per player between the map's start and finish x.
    /// </summary>
    public void SetStartEndPoint(float startX, float finishX, List<BasePlayer> players)
    {
        // Every other user of a CharacterSkinDataMenu inits it before the first lookup.
        HeadIcons.Init();
        // Init replaces the item list, so a second call starts tracking from an empty list.
        Init(players.Count);
        foreach (BasePlayer player in players)
        {
            addPlayer(startX, finishX, player);
        }
    }
   
    public void Init(params object[] initializerList)
    {
        // The first argument must be a boxed int player count; it only sets the list's starting
        // capacity.
        int playerCount = (int)initializerList[0];

        items = new List<RulerItem>(playerCount);

       
    }

	public void addPlayer(float mapStartPointX,float mapEndPointX, BasePlayer newPlayer)
    {
        RulerItem item = new RulerItem();

        GameObject rulerItem = Instantiate(RulerObjectPrefab);

        // The anchors are copied from the start point of the first RulerUI found in the scene.
        rulerItem.GetComponent<RectTransform>().anchorMin = FindObjectOfType<RulerUI>().UIStartPosition.anchorMin;
        rulerItem.GetComponent<RectTransform>().anchorMax = FindObjectOfType<RulerUI>().UIStartPosition.anchorMax;

        item.SetId(newPlayer.playerID);
        // The order matters: Init parents the marker, SetPositionLimits then reads the RulerUI on
        // that parent, and SetRulerImage needs those limits.
        item.Init(rulerItem, RulerObjectContainer,newPlayer.controlling);
        item.SetPositionLimits(mapStartPointX, mapEndPointX);
        // Lobby slots are indexed by playerID - 1, so player IDs start at 1; for example, ID 3
        // reads slot 2.
        var sprite = HeadIcons.GetCharacterSkin(Singleton<SocketTCP>.Instance.playersInLobby[newPlayer.playerID-1].GetCharacterID(), newPlayer.PlayerLevel);
        item.SetRulerImage(sprite, newPlayer.controlling);

        items.Add(item);

		// Markers for other players shrink to 75x75 and get a light yellow label colour of 255,
		// 220, 106.
		if(!newPlayer.controlling)
        {
			rulerItem.GetComponent<RectTransform>().sizeDelta = new Vector2(75, 75);
			item.SetColorOfText(new Color(255f / 255f, 220f / 255f, 106f / 255f));
        }

		// SetPosition reads this reference, so UpdatePositions works only on items that have been
		// fully added.
		item.playerReferece = newPlayer;
	}
	public void UpdatePositions()
    {
        foreach(RulerItem item in items)
        {
			item.SetPosition();
        }
    }

	/// <summary>
	/// Only the first marker with a matching ID is tinted; an ID with no match changes nothing.
	/// </summary>
	public void ChangeCharacterColor(int playerID,Color color)
	{
		foreach(var item in items)
		{
			if(item.GetId() == playerID)
			{
				item.SetColorOfImage(color);
				break;
			}
		}
	}

}
