/*
 * Asset holding a tab's active and inactive sprites and text colours, created from the Data menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Mode Tab Button Data")]
public class ModeTabButtonData : ScriptableObject {
    
    public Sprite ActivatedSprite;
    
    public Sprite DeactivatedSprite;
    
    public Color ActivatedTextColor;
    
    public Color DeactivatedTextColor;
}
