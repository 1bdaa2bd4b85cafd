/// <summary>
/// Extends the bundle view so it also shows the bundle's first reward, using the bundle's image
/// name.
/// </summary>
public class CurrencyMarketBundleProduct : MarketBundleProduct
{
    public RewardInfoView RewardInfoView;
    
    public override void UpdateUI()
    {
        base.UpdateUI();          
        RewardInfoView.SetRewardData(bundleProductData.rewards[0], bundleProductData.imageName);
    }
}
