/*
 * Instantiates a bundle card from the prefab and returns its MarketBundleProduct; both switch
 * branches use the same prefab, so every template number yields the same card, unparented and not
 * yet initialised.
 */
using UnityEngine;

public class MarketBundleProductFactory : MonoBehaviour {

    public GameObject MarketBundleProductPrefab;

    public MarketBundleProduct GetBundleProduct(int template)
    {
        switch (template)
        {
            case(0):
                return Instantiate(MarketBundleProductPrefab).GetComponent<MarketBundleProduct>();
            default:
                return Instantiate(MarketBundleProductPrefab).GetComponent<MarketBundleProduct>();
        }
    }
}
