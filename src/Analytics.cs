/// <summary>
/// The game's Universal Analytics tracker.
/// </summary>
public static class Analytics {
    public static GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();
}
