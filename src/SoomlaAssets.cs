using Soomla.Store;

/// <summary>
/// The store's goods.
/// </summary>
public static class SoomlaAssets {
    public static LifetimeVG NO_ADS_LTVG = new LifetimeVG("No Ads", "Removes the ads", "no_ads");
}
