/*
 * Cuts a player's rope when the player's CheckLineMineCollision reports a hit on a registered mine
 * or boomerang. Other code registers mines by id with a fixed position and boomerangs by
 * Transform, through the singleton set in Awake. Each frame, Update tests every rope-attached
 * player against every hazard with a 0.5 radius. Both lists are created in Start, so any
 * registration made before this component's Start reaches a null list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerupCollisionController : MonoBehaviour
{
    class MineInfo
    {
        public int mineID;
        public Vector2 pos;
        public int playerID;

        public MineInfo(int id,Vector2 pos, int playerID)
        {
            mineID = id;
            this.pos = pos;
            this.playerID = playerID;
        }
    }

    /// <summary>
    /// Mine positions are copied at registration, so a mine is always tested where it was added.
    /// </summary>
    List<MineInfo> mines;

    const float mineRadius = 0.5f;

    /// <summary>
    /// Boomerangs are tested at their Transform's current position each frame.
    /// </summary>
    List<Transform> boomerangs;

    const float boomerangRadius = 0.5f;

    /// <summary>
    /// Awake assigns this; the getter returns the same value, or null before any Awake has run.
    /// </summary>
    private static PowerupCollisionController _instance;

    public static PowerupCollisionController GetInstance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }
            else
            {
                return null;
            }
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        mines = new List<MineInfo>();
        boomerangs = new List<Transform>();
    }

    public void AddNewMine(int mineID, Vector2 position,int playerID)
    {
        MineInfo mineInfo = new MineInfo(mineID,position,playerID);
        mines.Add(mineInfo);
    }

    public void RemoveMine(int mineID)
    {
        // Removes only the first entry with this id; any further entries added under the same id
        // stay in the list.
        for (int i = 0; i < mines.Count; i++)
        {
            if (mines[i].mineID == mineID)
            {
                mines.RemoveAt(i);
                break;
            }
        }
    }


    public void AddBoomerang(Transform t)
    {
        boomerangs.Add(t);
    }

    public void RemoveBoomerang(Transform t)
    {
        boomerangs.Remove(t);
    }

    void Update()
    {
        for (int i = 0; i < FunRaceGameController.Instance.players.Count; i++)
        {
            // Treats every player in the game controller's list as a RopePlayer.
            RopePlayer player = (FunRaceGameController.Instance.players[i] as RopePlayer);
            if (player.GetIsRopeAttached())
            {
                for (int j = 0; j < mines.Count; j++)
                {
                    if (player.CheckLineMineCollision(mines[j].pos, mineRadius))
                    {
                        // CutTheRope can run several times in one frame when several hazards touch
                        // the same rope.
                        player.CutTheRope();
                    }
                }

                for (int j = 0; j < boomerangs.Count; j++)
                {
                    if (player.CheckLineMineCollision(boomerangs[j].position, boomerangRadius))
                    {
                        player.CutTheRope();
                    }
                }
            }
        }
    }
}
