/*
 * Rope-mode UI manager that adds nothing to what GameUIManager already provides.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class RopeUIManager : GameUIManager
{

}
