/*
 * Checks screens that fill in their texts and state on their first frame. LabelLang translates a
 * label's or TextMesh's editor text. LevelCompletedCntr shows and reports a finished level's time
 * and jelly beans. MenuWindowCntr locks levels and worlds by unlockedLevelId. The Completed and
 * Window helpers attach every label and sprite the component reads and step one frame. Saved
 * results go into PlayerPrefs and GameConfig before that frame.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ScreenTests : SceneTest
{
    [Fact]
    public void LabelsShowTheirEditorTextInTheCurrentLanguage()
    {
        // In Portuguese the editor texts Play and OPTIONS become JOGAR and OPÇÕES. The TextMesh is
        // used when isTextMesh is set.
        Texts.SetPT();
        UILabel label = Make("Play").AddComponent<UILabel>();
        label.text = "Play";
        label.gameObject.AddComponent<LabelLang>();
        TextMesh mesh = Make("Options").AddComponent<TextMesh>();
        mesh.text = "OPTIONS";
        mesh.gameObject.AddComponent<LabelLang>().isTextMesh = true;
        Engine.Step(frame);
        Assert.Equal("JOGAR", label.text);
        Assert.Equal("OPÇÕES", mesh.text);
    }

    LevelCompletedCntr Completed(GameConfig.LevelScenes level)
    {
        // Set before the component exists, since its first frame reads the level.
        GameConfig.currentLevel = level.ToString();
        LevelCompletedCntr completed = Make("LevelCompleted").AddComponent<LevelCompletedCntr>();
        completed.googleAnalytics = completed.gameObject.AddComponent<GoogleAnalyticsV3>();
        completed.jellyBeansLbl = Make("Jelly").AddComponent<UILabel>();
        completed.bottomLeftLbl = Make("Time").AddComponent<UILabel>();
        completed.titleLevelLbl = Make("Title").AddComponent<UILabel>();
        Engine.Step(frame);
        return completed;
    }

    [Fact]
    public void LevelCompletedShowsTimeJellyAndTitleAndReportsThem()
    {
        Texts.SetES();
        // A time of 125 s shows as 02:05 and is posted as 125 × 1000 under levels[2]. The lvl-3
        // keys belong to Tercer_nivel_chocolate. The finish also logs one analytics event, sends
        // one hit, makes PlayGamesPlatform active and completes achievements[1].
        PlayerPrefs.SetInt("lvl-3time", 125);
        PlayerPrefs.SetInt("lvl-3jelly", 7);
        int hits = Analytics.gua.sentHits.Count;
        LevelCompletedCntr completed = Completed(GameConfig.LevelScenes.Tercer_nivel_chocolate);

        Assert.Equal("TIEMPO: 02:05", completed.bottomLeftLbl.text);
        Assert.Equal("7", completed.jellyBeansLbl.text);
        Assert.Equal("Moncloa", completed.titleLevelLbl.text);
        Assert.Equal("Level 3 completed", Assert.Single(completed.googleAnalytics.events).category);
        Assert.Equal(hits + 1, Analytics.gua.sentHits.Count);
        Assert.Contains("label=Level 3 completed", Analytics.gua.sentHits[hits]);
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        Assert.Equal(100.0, PlayGamesPlatform.Instance.achievements[GameConfig.achievements[1]]);
        Assert.Equal(125000, PlayGamesPlatform.Instance.scores[GameConfig.levels[2]]);
    }

    [Fact]
    public void LevelWithoutARecordedTimeSendsNoScoreAndOnlyLevels1369GiveAchievements()
    {
        // With no saved time the label shows 00:00, no score is posted under levels[7], and no
        // achievement is added.
        int achievements = PlayGamesPlatform.Instance.achievements.Count;
        LevelCompletedCntr completed = Completed(GameConfig.LevelScenes.Segundo_nivel_algodon);
        Assert.Equal("TIME: 00:00", completed.bottomLeftLbl.text);
        Assert.Equal("Islas Caimán", completed.titleLevelLbl.text);
        Assert.False(PlayGamesPlatform.Instance.scores.ContainsKey(GameConfig.levels[7]));
        Assert.Equal(achievements, PlayGamesPlatform.Instance.achievements.Count);
    }

    MenuWindowCntr Window(MenuWindowCntr.WindowType type)
    {
        MenuWindowCntr window = Make("Window").AddComponent<MenuWindowCntr>();
        window.windType = type;
        window.secondSpr = Make("Second").AddComponent<UISprite>();
        // Each sprite gets a Collider so that the window can disable it when locked.
        window.secondSpr.gameObject.AddComponent<Collider>();
        window.thirdSpr = Make("Third").AddComponent<UISprite>();
        window.thirdSpr.gameObject.AddComponent<Collider>();
        window.secondLockedName = "locked2";
        window.thirdLockedName = "locked3";
        window.time1 = Make("Time1").AddComponent<UILabel>();
        window.time2 = Make("Time2").AddComponent<UILabel>();
        window.time3 = Make("Time3").AddComponent<UILabel>();
        window.scoreJelly1 = Make("Jelly1").AddComponent<UILabel>();
        window.scoreJelly2 = Make("Jelly2").AddComponent<UILabel>();
        window.scoreJelly3 = Make("Jelly3").AddComponent<UILabel>();
        Engine.Step(frame);
        return window;
    }

    [Fact]
    public void WorldWindowShowsOpenLevelsAndLocksTheRestAndSavesTheUnlock()
    {
        // For caramelo, time1 reads level 4's best time as 02:05 and scoreJelly2 reads level 5's
        // jelly. At id 5, level 6 stays blank and locked with its collider off, the second sprite
        // is left untouched, and the id is saved to PlayerPrefs.
        GameConfig.unlockedLevelId = 5;
        PlayerPrefs.SetInt("best-lvl-4time", 125);
        PlayerPrefs.SetInt("best-lvl-5jelly", 12);
        MenuWindowCntr window = Window(MenuWindowCntr.WindowType.caramelo);

        Assert.Equal(5, PlayerPrefs.GetInt("unlockedLevelId"));
        Assert.Equal("02:05", window.time1.text);
        Assert.Equal("12", window.scoreJelly2.text);
        Assert.Equal("", window.time3.text);
        Assert.Null(window.secondSpr.spriteName);
        Assert.Equal("locked3", window.thirdSpr.spriteName);
        Assert.False(window.thirdSpr.collider.enabled);
    }

    [Theory]
    [InlineData(3, true, true)]
    [InlineData(4, false, true)]
    [InlineData(7, false, false)]
    public void WorldMapLocksWorlds2And3BelowIds4And7(int unlocked, bool secondLocked, bool thirdLocked)
    {
        // World 2 opens at id 4 and world 3 at id 7. A locked world gets its locked sprite and a
        // disabled collider.
        GameConfig.unlockedLevelId = unlocked;
        MenuWindowCntr window = Window(MenuWindowCntr.WindowType.fullScenary);
        Assert.Equal(secondLocked, window.secondSpr.spriteName == "locked2");
        Assert.Equal(!secondLocked, window.secondSpr.collider.enabled);
        Assert.Equal(thirdLocked, window.thirdSpr.spriteName == "locked3");
        Assert.Equal(!thirdLocked, window.thirdSpr.collider.enabled);
    }
}
