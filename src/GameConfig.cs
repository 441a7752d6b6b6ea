using UnityEngine;

/// <summary>
/// Game-wide settings: scene names, the level order and the ids of the Play Games services.
/// </summary>
public static class GameConfig {
    // The order matters: lvl1..lvl9, next and the level titles count on values 0 to 8.
    public enum LevelScenes {
        Primer_nivel_chocolate,
        Segundo_nivel_chocolate,
        Tercer_nivel_chocolate,
        Primer_nivel_caramelo,
        segundo_nivel_caramelo,
        Tercer_nivel_caramelo,
        Primer_nivel_algodon,
        Segundo_nivel_algodon,
        Tercer_nivel_algodon
    };

    public static string currentLevel = LevelScenes.Primer_nivel_chocolate.ToString();
    // Read back from the saved progress, so the first window opened after a restart keeps it.
    public static int unlockedLevelId = PlayerPrefs.GetInt("unlockedLevelId", 1);

    public static string startMenu = "StartMenu";
    public static string levelsMenu = "LevelsMenu";
    public static string chocolateSubmenu = "ChocolateSubmenu";
    public static string carameloSubmenu = "CarameloSubmenu";
    public static string algodonSubmenu = "AlgodonSubmenu";
    public static string about = "About";
    public static string help = "Help";
    public static string options = "Options";

    // Placeholders for the Play Games ids and the store page.
    public static string[] achievements = { "achievement_level_1", "achievement_level_3", "achievement_level_6", "achievement_level_9" };
    public static string[] levels = {
        "leaderboard_level_1", "leaderboard_level_2", "leaderboard_level_3",
        "leaderboard_level_4", "leaderboard_level_5", "leaderboard_level_6",
        "leaderboard_level_7", "leaderboard_level_8", "leaderboard_level_9"
    };
    public static string rateAndroidLink = "market://details?id=com.example.game";
}
