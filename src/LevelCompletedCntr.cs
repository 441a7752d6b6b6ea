/*
 * Sets up the level-completed screen. It activates Google Play Games and signs in, then logs the
 * completion to two analytics trackers. It shows the time and jelly-bean count stored in
 * PlayerPrefs, sets the level title, unlocks achievements for some levels and reports the time to
 * that level's leaderboard.
 */
using UnityEngine;

public class LevelCompletedCntr : MonoBehaviour {
    public UILabel jellyBeansLbl, bottomLeftLbl, titleLevelLbl;
    int timeSec, rankLeaderboard;
    public GoogleAnalyticsV3 googleAnalytics;
	
    void Start () {
        GooglePlayGames.PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool success) => {
        });
        
        // `Enum.Parse` throws if `currentLevel` is not a member name. The level number is the
        // member's index plus one.
        GameConfig.LevelScenes curLevel = (GameConfig.LevelScenes) System.Enum.Parse(typeof(GameConfig.LevelScenes), GameConfig.currentLevel);
        int levelNum = (int) curLevel + 1;

        string eventCategory = "Level " + levelNum + " completed";
        googleAnalytics.LogEvent(new EventHitBuilder()
                                 .SetEventCategory(eventCategory));

        // Stats are read from per-level keys such as "lvl-3time". A missing key yields 0.
        timeSec = PlayerPrefs.GetInt ("lvl-" + levelNum + "time", 0);

        Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Event);
        Analytics.gua.addEventCategory("GamePlay");
        Analytics.gua.addEventAction("Paso de fase");
        Analytics.gua.addEventLabel("Level " + levelNum + " completed");
        Analytics.gua.addEventValue(levelNum);
        Analytics.gua.sendHit();

        // For example, 125 seconds splits into 2 minutes and 5 seconds and is shown as "02:05".
        int seconds = timeSec % 60;
        int minutes = (timeSec - seconds) / 60;

        string min = string.Empty;
        string sec = string.Empty;

        if (minutes < 10) {
            min = "0" + minutes;
        } else {
            min = minutes.ToString();
        }

        if (seconds < 10) {
            sec = "0" + seconds; 
        } else {
            sec = seconds.ToString();
        }

        bottomLeftLbl.text = Texts.lang["TIME:".ToLower()] + " " + min + ":" + sec;

        jellyBeansLbl.text = PlayerPrefs.GetInt ("lvl-" + levelNum + "jelly", 0).ToString();

        // Achievements 0 to 3 are unlocked on levels 1, 3, 6 and 9 respectively.
        switch (levelNum) {
        case 1:
            PushAchievement(GameConfig.achievements[0]);
            titleLevelLbl.text = "Congreso";
            break;
        case 2:
            titleLevelLbl.text = "Sol";
            break;
        case 3:
            PushAchievement(GameConfig.achievements[1]);
            titleLevelLbl.text = "Moncloa";
            break;
        case 4:
            titleLevelLbl.text = "Torres del Silencio";
            break;
        case 5:
            titleLevelLbl.text = "El Ávila";
            break;
        case 6:
            PushAchievement(GameConfig.achievements[2]);
            titleLevelLbl.text = "Plaza Altamira";
            break;
        case 7:
            titleLevelLbl.text = "Suiza";
            break;
        case 8:
            titleLevelLbl.text = "Islas Caimán";
            break;
        case 9:
            PushAchievement(GameConfig.achievements[3]);
            titleLevelLbl.text = "San Marino";
            break;
        }

        // A stored time of 0 means no time was recorded, so nothing goes to the leaderboard.
        if (timeSec == 0) {
            return;
        }

        // The score is sent in milliseconds, so 125 s becomes 125000. The leaderboard list is
        // zero-based, hence levelNum − 1.
        PushLeaderboard(levelNum-1, (timeSec*1000));
    }

    void PushLeaderboard (int levelId, int score) {
        string leaderboard = GameConfig.levels[levelId];

        Social.ReportScore(score, leaderboard, (bool success) => {
        });
    }

    /// <summary>
    /// A progress of 100 marks the achievement as fully complete. The callback ignores the outcome.
    /// </summary>
    public static void PushAchievement (string achievementId) {
        Social.ReportProgress(achievementId, 100.0, (bool success) => {
        });
    }
}
