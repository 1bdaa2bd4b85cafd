/*
 * MonoBehaviour with empty Start and Update. It does nothing.
 */
using UnityEngine;

public class UpgradeRewardsPanel : MonoBehaviour
{
    void Start()
    {

    }


    void Update()
    {

    }
}
