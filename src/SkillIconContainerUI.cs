/*
 * Pools SpecialPowerUIIcon objects for a horizontal layout row. AddIcon takes an icon from the
 * pool, parents it under ContentParent and sets its sprites. ResetUI hides every shown icon and
 * returns it to the pool. Init must run first, since it creates both lists and caches the
 * RectTransform.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SkillIconContainerUI : MonoBehaviour
{
    public Transform ContentParent;
    public GameObject SkillIconPrefab;
    public HorizontalLayoutGroup LayoutGroupController;

    private RectTransform _rectTransform;

    [SerializeField] private List<SpecialPowerUIIcon> _iconPool;
    [SerializeField] private List<SpecialPowerUIIcon> _currentIcons;

    /// <summary>
    /// The type argument is not read.
    /// </summary>
    public void Init(GameType type)
    {
        _rectTransform = GetComponent<RectTransform>();

        _iconPool = new List<SpecialPowerUIIcon>();
        _currentIcons = new List<SpecialPowerUIIcon>();
    }

    public void Resize(float rectSize)
    {
        _rectTransform.sizeDelta = new Vector2(rectSize, _rectTransform.sizeDelta.y);
    }

    public void AddIcon(Sprite icon, Sprite background)
    {
        SpecialPowerUIIcon iconObject = GetIconFromPool();

        iconObject.transform.SetParent(ContentParent);
        iconObject.transform.localScale = new Vector3(1, 1, 1);

        iconObject.IconImage.sprite = icon;
        iconObject.BackgroundImage.sprite = background;
        Debug.Log("SPRITE: " + background.name);

        // Spacing is computed once per fill, from the first icon's width.
        if (_currentIcons.Count == 0)
        {
            CalculateSpacesBetweenIcons(iconObject.GetComponent<RectTransform>().sizeDelta.x);
        }

        _currentIcons.Add(iconObject);



    }

    void CalculateSpacesBetweenIcons(float iconWidth)
    {
        // Assumes room for eight icons and caps each gap at 40. Width 600 with padding 20 + 20 and
        // icons 60 wide gives (560 - 480) / 7 ≈ 11.4.
        float actualWidth = _rectTransform.sizeDelta.x - (LayoutGroupController.padding.left + LayoutGroupController.padding.right);
        int physicaliconcount = 8;
        float spaceWidth = actualWidth - iconWidth * physicaliconcount;

        float eachSpaceWidth = spaceWidth / (physicaliconcount - 1);
        if (eachSpaceWidth > 40)
        {
            eachSpaceWidth = 40;
        }
        LayoutGroupController.spacing = eachSpaceWidth;
    }

    SpecialPowerUIIcon GetIconFromPool()
    {
        // An empty pool first grows by one new icon. The last pooled icon is then taken out and
        // activated.
        if (_iconPool.Count == 0)
        {
            _iconPool.Add(GenerateIcon());
        }

        SpecialPowerUIIcon icon = _iconPool[_iconPool.Count - 1];
        _iconPool.Remove(icon);
        icon.gameObject.SetActive(true);

        return icon;
    }

    SpecialPowerUIIcon GenerateIcon()
    {
        // Created without a parent and inactive. AddIcon parents it and shows it.
        SpecialPowerUIIcon icon = Instantiate(SkillIconPrefab).GetComponent<SpecialPowerUIIcon>();
        icon.gameObject.SetActive(false);

        return icon;
    }

    public void ResetUI()
    {
        for (int i = 0; i < _currentIcons.Count; i++)
        {
            AddIconToPool(_currentIcons[i]);
        }

        _currentIcons.Clear();
    }

    void AddIconToPool(SpecialPowerUIIcon specialPowerUIIcon)
    {
        // Pooled icons move out of ContentParent into its parent and are hidden.
        specialPowerUIIcon.transform.SetParent(ContentParent.transform.parent);
        specialPowerUIIcon.gameObject.SetActive(false);
        _iconPool.Add(specialPowerUIIcon);
    }
}
