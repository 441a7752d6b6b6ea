/*
 * Clicks each MenuButton type and checks the results: the scene loaded, panels shown or hidden,
 * sounds, ad requests, level unlocks, time scale, sound and language settings, and the store,
 * share and purchase flows. The constructor builds the Audio, AdMob, RateBtn and NoAdsBtn objects
 * through Menu. Each test makes its button with Button and presses it with Click, which steps a
 * frame before and after OnClick. Settings live in static fields and PlayerPrefs, so SceneTest
 * resets them, and the constructor also blanks both error messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class MenuButtonTests : SceneTest
{
    public MenuButtonTests()
    {
        Menu();
        // Both messages are static and would otherwise carry over from an earlier test.
        MenuButton.errorMsg = IAPHandler.errorMsg = string.Empty;
    }

    [Theory]
    [InlineData(MenuButton.ButtonType.menu, "StartMenu")]
    [InlineData(MenuButton.ButtonType.showLevels, "LevelsMenu")]
    [InlineData(MenuButton.ButtonType.back, "StartMenu")]
    [InlineData(MenuButton.ButtonType.loadChocolate, "ChocolateSubmenu")]
    [InlineData(MenuButton.ButtonType.loadCaramelo, "CarameloSubmenu")]
    [InlineData(MenuButton.ButtonType.loadAlgodon, "AlgodonSubmenu")]
    [InlineData(MenuButton.ButtonType.loadAbout, "About")]
    [InlineData(MenuButton.ButtonType.loadHelp, "Help")]
    [InlineData(MenuButton.ButtonType.loadOptions, "Options")]
    [InlineData(MenuButton.ButtonType.credits, "About")]
    public void NavigationButtonsLoadTheirScenesWithTheClickSound(MenuButton.ButtonType type, string scene)
    {
        // A navigation button loads its scene within the click and plays the click sound. Only the
        // menu button asks for a banner.
        Click(Button(type));
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.True(audio.buttonAudio.isPlaying);
        Assert.Equal(type == MenuButton.ButtonType.menu, ads.asked.Contains("ShowBanner"));
    }

    [Fact]
    public void ClicksAreIgnoredWhileConnectedUnlessTheCanvasIsDeleted()
    {
        // With a connection and the canvas kept, a click still plays its sound but loads nothing.
        // Setting deleteCanvas lets the same button work.
        AdsPritaRen.hassConnection = true;
        MenuButton showLevels = Button(MenuButton.ButtonType.showLevels);
        Click(showLevels);
        Assert.Equal("", Application.loadedLevelName);
        Assert.True(audio.buttonAudio.isPlaying);
        AdsPritaRen.deleteCanvas = true;
        Click(showLevels);
        Assert.Equal("LevelsMenu", Application.loadedLevelName);
    }

    [Fact]
    public void LevelButtonHidesItsPanelShowsLoadingAndLoadsTheLevelASecondLater()
    {
        Transform root = Make("UI Root").transform;
        GameObject loading = Make("Loading", root);
        loading.SetActive(false);
        MenuButton lvl5 = Button(MenuButton.ButtonType.lvl5, Make("Levels", root).transform);
        audio.menuAudio.Play();
        // The click stops the menu music, asks for an interstitial, shows Loading and hides the
        // button's parent panel at once. The level, named in lower case as asserted, loads only
        // after a second.
        Click(lvl5);

        Assert.False(audio.menuAudio.isPlaying);
        Assert.Contains("ShowInterstitial", ads.asked);
        Assert.True(loading.activeSelf);
        Assert.False(lvl5.transform.parent.gameObject.activeSelf);
        Assert.Equal("", Application.loadedLevelName);
        Run(1f);
        Assert.Equal("segundo_nivel_caramelo", Application.loadedLevelName);
    }

    [Fact]
    public void RestartReloadsTheCurrentLevelASecondLater()
    {
        GameConfig.currentLevel = GameConfig.LevelScenes.Primer_nivel_algodon.ToString();
        Transform root = Make("UI Root").transform;
        GameObject loading = Make("Loading", root);
        loading.SetActive(false);
        // Restart sits in Window under GameOver. It shows Loading and, a second later, reloads
        // whatever GameConfig.currentLevel names.
        MenuButton restart = Button(MenuButton.ButtonType.restart, Make("Window", Make("GameOver", root).transform).transform);
        Click(restart);
        Assert.True(loading.activeSelf);
        Run(1f);
        Assert.Equal("Primer_nivel_algodon", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(GameConfig.LevelScenes.Primer_nivel_chocolate, "ChocolateSubmenu")]
    [InlineData(GameConfig.LevelScenes.Tercer_nivel_chocolate, "LevelsMenu")]
    [InlineData(GameConfig.LevelScenes.Primer_nivel_caramelo, "CarameloSubmenu")]
    [InlineData(GameConfig.LevelScenes.Tercer_nivel_caramelo, "LevelsMenu")]
    [InlineData(GameConfig.LevelScenes.Primer_nivel_algodon, "AlgodonSubmenu")]
    [InlineData(GameConfig.LevelScenes.Tercer_nivel_algodon, "About")]
    public void NextUnlocksTheFollowingLevelAndGoesToItsWorld(GameConfig.LevelScenes level, string scene)
    {
        // Next sets unlockedLevelId to the level's enum value plus 2. A world's first level leads
        // to its submenu, its third to LevelsMenu, and the last world's third to About.
        GameConfig.currentLevel = level.ToString();
        MenuButton next = Button(MenuButton.ButtonType.next, Make("Completed").transform);
        Click(next);
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.Equal((int)level + 2, GameConfig.unlockedLevelId);
        // The Completed panel is hidden and the menu music starts again.
        Assert.False(next.transform.parent.gameObject.activeSelf);
        Assert.True(audio.menuAudio.isPlaying);
    }

    [Fact]
    public void NextNeverLowersTheUnlockedLevel()
    {
        // Finishing the first level would unlock id 2, below the saved 6, so the id stays 6 while
        // currentLevel still moves on.
        GameConfig.unlockedLevelId = 6;
        Click(Button(MenuButton.ButtonType.next, Make("Completed").transform));
        Assert.Equal(6, GameConfig.unlockedLevelId);
        Assert.Equal("Segundo_nivel_chocolate", GameConfig.currentLevel);
    }

    [Fact]
    public void PauseStopsTimeAndSwapsThePanelsAndContinueUndoesIt()
    {
        Transform root = Make("HUD Root").transform;
        GameObject gameCntr = Make("GameCntr", root);
        MenuButton pause = Button(MenuButton.ButtonType.pause, gameCntr.transform);
        GameObject pausePanel = Make("Pause", root);
        MenuButton continueLvl = Button(MenuButton.ButtonType.continueLvl, Make("Window", pausePanel.transform).transform);
        Engine.Step(frame);
        // Pause is deactivated only after a frame, so the continue button under it has run while
        // active.
        pausePanel.SetActive(false);

        // Pause sets time scale 0, shows Pause and hides GameCntr. Continue undoes all three.
        Click(pause);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pausePanel.activeSelf);
        Assert.False(gameCntr.activeSelf);
        Click(continueLvl);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pausePanel.activeSelf);
        Assert.True(gameCntr.activeSelf);
    }

    [Fact]
    public void SoundButtonsShowTheSavedStateAndToggleVolumeSettingAndMusic()
    {
        // A saved 0 makes the sound button start on nosound_0 and the label on ACTIVATE.
        PlayerPrefs.SetInt("soundIsOn", 0);
        MenuButton sound = Button(MenuButton.ButtonType.sound);
        sound.gameObject.AddComponent<UISprite>();
        MenuButton soundLbl = Button(MenuButton.ButtonType.soundBtnLbl);
        soundLbl.gameObject.AddComponent<UILabel>();
        Engine.Step(frame);
        Assert.Equal("nosound_0", sound.GetComponent<UISprite>().spriteName);
        Assert.Equal("ACTIVATE", soundLbl.GetComponent<UILabel>().text);

        // Clicking the sound button turns sound on: the sprite changes, volume goes to 1, the
        // setting is saved and menu music plays. Clicking the label turns it off again, and it
        // still reads ACTIVATE.
        Click(sound);
        Assert.Equal("sound_sprite_0", sound.GetComponent<UISprite>().spriteName);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("soundIsOn"));
        Assert.True(audio.menuAudio.isPlaying);

        Click(soundLbl);
        Assert.Equal("ACTIVATE", soundLbl.GetComponent<UILabel>().text);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("soundIsOn"));
    }

    [Theory]
    [InlineData(MenuButton.ButtonType.langEn, "PLAY")]
    [InlineData(MenuButton.ButtonType.langEsp, "JUGAR")]
    [InlineData(MenuButton.ButtonType.langBra, "JOGAR")]
    public void LanguageButtonsSwitchTextsAndReloadTheScene(MenuButton.ButtonType type, string play)
    {
        // Starting in Portuguese makes every case switch language. The reload keeps the current
        // scene.
        Texts.SetPT();
        Application.loadedLevelName = "Options";
        Click(Button(type));
        Assert.Equal(play, Texts.lang["play"]);
        Assert.Equal("Options", Application.loadedLevelName);
    }

    [Fact]
    public void RateOpensTheStoreAndLeaderboardsShowsTheirUI()
    {
        MenuButton rate = Button(MenuButton.ButtonType.rate), leaderboards = Button(MenuButton.ButtonType.leaderboards);
        Click(rate);
        // Rate opens GameConfig.rateAndroidLink, and leaderboards shows the leaderboard UI once.
        Assert.Equal(GameConfig.rateAndroidLink, Application.openedURL);
        Click(leaderboards);
        Assert.Equal(1, ((UnityEngine.SocialPlatforms.LocalSocialPlatform)Social.Active).leaderboardUIShown);
    }

    [Fact]
    public void ShareSavesAPngOfTheScreen()
    {
        // One second of slack allows for file timestamps. Single fails unless exactly one newer
        // PNG exists, and its first four bytes must match the PNG signature. Deleting it keeps
        // later runs unambiguous.
        DateTime before = DateTime.Now.AddSeconds(-1);
        Click(Button(MenuButton.ButtonType.share));
        Run(0.5f);
        FileInfo png = new DirectoryInfo(Application.persistentDataPath).GetFiles("*.png").Single(f => f.LastWriteTime >= before);
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png.FullName).Take(4));
        png.Delete();
    }

    [Fact]
    public void NoAdsInTheEditorThanksAndBuysNothing()
    {
        // In the editor the click only sets both messages, and nothing is saved as purchased.
        Click(Button(MenuButton.ButtonType.noAdsBtn));
        Run(0.5f);
        Assert.Equal("waiting...connecting to store", IAPHandler.errorMsg);
        Assert.Equal("thank for your purchase!", MenuButton.errorMsg);
        Assert.Equal(0, PlayerPrefs.GetInt("purchased"));
    }

    [Fact]
    public void NoAdsOnADeviceAsksTheStoreUnlessTheItemIsOwned()
    {
        // On Android the click records one buy attempt with no message. With a balance of 1 for
        // the no-ads item, it records no attempt and says the item is owned.
        Application.platform = RuntimePlatform.Android;
        MenuButton noAds = Button(MenuButton.ButtonType.noAdsBtn);
        int attempts = StoreInventory.buyAttempts.Count;
        Click(noAds);
        Run(0.5f);
        Assert.Equal(attempts + 1, StoreInventory.buyAttempts.Count);
        Assert.Equal(0, PlayerPrefs.GetInt("purchased"));
        Assert.Equal("", MenuButton.errorMsg);

        StoreInventory.SetBalance(SoomlaAssets.NO_ADS_LTVG.ItemId, 1);
        Click(noAds);
        Run(0.5f);
        // The balance is cleared before the asserts so that it is back to 0 even if one fails.
        StoreInventory.SetBalance(SoomlaAssets.NO_ADS_LTVG.ItemId, 0);
        Assert.Equal(attempts + 1, StoreInventory.buyAttempts.Count);
        Assert.Equal("you have already \n bought that item", MenuButton.errorMsg);
    }

    [Fact]
    public void UpdateShowsNoAdsAndRateWithTheCanvasAndHidesNoAdsAndBannerOncePurchased()
    {
        Button(MenuButton.ButtonType.back);
        // With the canvas deleted, both placeholders stay. Once purchased, NoAdsBtn goes and
        // HideBanner is asked. RateBtn goes only after deleteCanvas is false again.
        AdsPritaRen.deleteCanvas = true;
        Engine.Step(frame);
        Assert.NotNull(GameObject.Find("NoAdsBtn"));
        Assert.NotNull(GameObject.Find("RateBtn"));

        PlayerPrefs.SetInt("purchased", 1);
        Engine.Step(frame);
        Assert.Null(GameObject.Find("NoAdsBtn"));
        Assert.Contains("HideBanner", ads.asked);
        AdsPritaRen.deleteCanvas = false;
        Engine.Step(frame);
        Assert.Null(GameObject.Find("RateBtn"));
    }

    [Fact]
    public void RestoreRecordsTheClick()
    {
        MenuButton restore = Button(MenuButton.ButtonType.restoreBtn);
        Click(restore);
        // restoreButtonClicked is a private instance field, so reflection reads it.
        Assert.True((bool)typeof(MenuButton).GetField("restoreButtonClicked", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(restore));
    }
}
