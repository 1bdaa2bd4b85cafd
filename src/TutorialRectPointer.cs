/*
 * Places the tutorial pointer from a RectData: anchors, anchored position, z rotation and size.
 * The tutorial rect calls SetRectData for each step, and Init must run first so the Image is
 * cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialRectPointer : UIObject
{
    public Sprite TopSprite;
    public Sprite BottomSprite;

    private Image pointerImage;

    public override void Init()
    {
        base.Init();
        pointerImage = base.GetComponent<Image>();
    }

    public void SetRectData(RectData rectData)
    {
        // Anchors are set before position and size because anchored position and size delta are
        // measured against the anchors.
        SetAnchorMax(rectData.AnchorMax);
        SetAnchorMin(rectData.AnchorMin);
        SetAnchoredPosition(rectData.RectPosition);
        SetRotation(rectData.Rotation);
        SetSizeDelta(rectData.RectSize);
    }

    private void SetRotation(float rotation)
    {
        // Only the z axis is set, turning the pointer within the UI plane.
        transform.localEulerAngles = new Vector3(0f, 0f, rotation);
    }

    private void SetPointerImage(TutorialPointerType tutorialPointerType)
    {
        switch (tutorialPointerType)
        {
            case TutorialPointerType.top:
                pointerImage.sprite = TopSprite;
                break;
            case TutorialPointerType.bottom:
                pointerImage.sprite = BottomSprite;
                break;
            default:
                break;
        }
    }
}
