/*
 * Creates ranking rows from a prefab and returns each row's EndGameRankingUI with its scale reset
 * to 1. The caller reparents the row into the list.
 */
using UnityEngine;

public class EndGameRankingUIFactory : MonoBehaviour
{
    public GameObject RankingUIPrefab;
	public EndGameRankingUI GetPlayerRankingUI()
	{
		var instance = Instantiate(RankingUIPrefab).GetComponent<EndGameRankingUI>();
		instance.transform.localScale = new Vector3(1,1,1);
		return instance;
	}
}
