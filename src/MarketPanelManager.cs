using UnityEngine;

public class MarketPanelManager : PanelManager
{
    // How long an open market waits for the store before its loading popup goes.
    private const float STORE_WAIT_SECONDS = 10f;

    public override void Init()
    {
        base.Init();
        _marketItemManager.Init();
        InitUIObjects();

        EventManager.MarketOpenedFromPopup += SetMarketOpenedFromPopup;
        // Prices need the store. If it is not ready yet, the cards are rebuilt once it reports
        // initialized.
        if (!Purchaser.Instance.IsInitialized())
        {
            EventManager.OnMarketInitialized += EventManager_OnMarketInitialized;
        }
    }

    private void EventManager_OnMarketInitialized()
    {
        _marketItemManager.RefreshBundleProductViews();
    }

    private void AddCloseFunctionToCloseButton()
    {
        // The common button is shared by the panels, so its earlier listeners (another panel's, or
        // this one's from an earlier Activate) are removed first and only ReturnBack runs.
        _commonButton.onClick.RemoveAllListeners();
        _commonButton.onClick.AddListener(ReturnBack);
    }
    public override void Activate()
    {
        AddCloseFunctionToCloseButton();
        _canvas.enabled = true;
        _canvas.sortingOrder = 1;

        // This stops a pending hide from an earlier Deactivate, which would otherwise disable the
        // canvas after reopening.
        StopCoroutine("DeactivateWithAnimation");
        _marketItemManager.SetPositionToStart();

        PlayActivateAnimations();

        // A loading popup covers the panel while the store initializes. InitializeChecker polls
        // every 0.1 s for at most STORE_WAIT_SECONDS, then refreshes the prices; a store that is
        // still not ready (offline) leaves them unpriced until OnMarketInitialized.
        if (!Purchaser.Instance.IsInitialized())
        {
            BaseUIManager.Instance.ShowLoadingPopUp();
            StartCoroutine("InitializeChecker");
        }
    }

    private System.Collections.IEnumerator InitializeChecker()
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        float waited = 0f;
        while (!Purchaser.Instance.IsInitialized() && waited < STORE_WAIT_SECONDS)
        {
            yield return wait;
            waited += 0.1f;
        }
        _marketItemManager.RefreshBundleProductViews();
        BaseUIManager.Instance.DeactivatePanel(EMenu.loading);
        StopCoroutine(nameof(InitializeChecker));
    }

    public override void Deactivate()
    {
        // Cards are reset to their front face so the market reopens showing prices.
        _marketItemManager.FlipCardsToNormal();
        StartCoroutine("DeactivateWithAnimation", 0.5f);
    }

    private System.Collections.IEnumerator DeactivateWithAnimation(float waitTime)
    {
        PlayDeactivateAnimations();
        // The closing panel is raised to order 2 during the 0.5 s animation, then dropped to 0 and
        // disabled.
        _canvas.sortingOrder = 2;
        yield return new WaitForSeconds(waitTime);
        _canvas.sortingOrder = 0;
        _canvas.enabled = false;
    }

    public void ReturnBack()
    {
        // If the market was opened from a popup, closing it returns to characters once, and the
        // flag is cleared.
        if (marketOpenedFromPopup)
        {
            marketOpenedFromPopup = false;
            BaseUIManager.Instance.ActivatePanel(EMenu.characters);
        }
        else
        {
            BaseUIManager.Instance.ActivatePanel(EMenu.main);
        }
        Deactivate();
    }

    private void SetMarketOpenedFromPopup()
    {
        marketOpenedFromPopup = true;
    }

    public override void ApplyCameraWidthToUIObjects()
    {
        float baseWidth = GetCanvasSize().x;
        for (int i = 0; i < UIObjects.Length; i++)
        {
            UIObjects[i].ApplyWidth(baseWidth);
        }
    }

    private void OnDestroy()
    {
        EventManager.MarketOpenedFromPopup -= SetMarketOpenedFromPopup;
        EventManager.OnMarketInitialized -= EventManager_OnMarketInitialized;
    }

    public MarketItemManager _marketItemManager;
    public RectTransform MainCanvasRectTransform;

    bool marketOpenedFromPopup;
}
