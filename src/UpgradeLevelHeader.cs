/*
 * Swaps the header and glow sprites for an upgrade level. SetHeader is 1-based, so level 1 reads
 * index 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeLevelHeader : MonoBehaviour
{
    public Sprite[] LevelHeaders;
    public Sprite[] LevelHeaderGlows;

    public Image HeaderImage;
    public Image HeaderGlowImage;

    public void SetHeader(int nextLevel)
    {
        HeaderImage.sprite = LevelHeaders[nextLevel - 1];
        HeaderGlowImage.sprite = LevelHeaderGlows[nextLevel - 1];
    }
}
