/*
 * Handles menu and in-game UI buttons from one component, with the btnType set in the inspector
 * choosing what OnClick does: load a scene, toggle sound, pause or resume, switch language, start
 * a store purchase or share a screenshot. Start loads the saved sound setting and finds the AdMob
 * object and the rate and no-ads buttons. Update then shows or hides those buttons every frame
 * from the saved purchase flag and AdsPritaRen.deleteCanvas. Level buttons set the static
 * GameConfig.currentLevel before a delayed LoadLevel call, and the next button works out the
 * following level from that same value. The static soundIsOn and errorMsg are shared by all
 * instances.
 */
using UnityEngine;
using Soomla.Store;

/// <summary>
/// Menu button whose click behaviour depends on btnType. A click is handled only while
/// AdsPritaRen.deleteCanvas is set or AdsPritaRen.hassConnection is false; otherwise it does nothing.
/// </summary>
public class MenuButton : MonoBehaviour
{

    /// <summary>
    /// Mouse clicks on this object's collider go through the same OnClick path as any other caller.
    /// </summary>
    void OnMouseDown()
    {
        OnClick();
    }

    /// <summary>
    /// Static, so one message is shared by every MenuButton; StoreOperation writes its purchase
    /// status text here.
    /// </summary>
    public static string errorMsg = string.Empty;
    private GameObject rateBtn;
    private GameObject noadsBtn;

    /// <summary>
    /// Sprite names swapped onto the sound button's UISprite for the on and off states.
    /// </summary>
    string sprSoundOn = "sound_sprite_0";
    string sprSoundOff = "nosound_0";
    /// <summary>
    /// Static and shared by every instance; saved as 1 or 0 under the PlayerPrefs key soundIsOn.
    /// </summary>
    public static bool soundIsOn = true;
    private GameObject admb;
    public ButtonType btnType;
    public GameObject settings;
    /// <summary>
    /// True from the start of a share coroutine until its finally block runs.
    /// </summary>
    private bool isProcessing = false;
    bool restoreButtonClicked = false;
    /// <summary>
    /// Seconds that Invoke waits before LoadLevel. Invoke runs on scaled time, which is why OnClick
    /// resets Time.timeScale to 1 before any case runs.
    /// </summary>
    int loadAfterSec = 1;
    #region ANDROID MAIN METHODS

    void Start()
    {
        if (btnType == ButtonType.sound)
        {
            // A missing key reads as 1, so sound starts on when nothing has been saved yet.
            soundIsOn = PlayerPrefs.GetInt("soundIsOn", 1) == 1;
            this.GetComponent<UISprite>().spriteName = soundIsOn ? sprSoundOn : sprSoundOff;
        }

        // Found by tag on every button. Update sends HideBanner through it, so a scene using this
        // component needs an object tagged AdMob.
        admb = GameObject.FindGameObjectWithTag("AdMob");

        if (btnType == ButtonType.soundBtnLbl)
        {
            // The label names the action a tap would take, so it reads deactivate while sound is
            // on; the keys are looked up in lowercase. It uses the static soundIsOn, which only a
            // sound-type button loads from PlayerPrefs; otherwise it keeps its last value, true at
            // start.
            this.GetComponent<UILabel>().text = Texts.lang[soundIsOn ? "DEACTIVATE".ToLower() : "ACTIVATE".ToLower()];
        }

        // Looked up by name once. Update uses both every frame, so each scene with this component
        // needs objects named RateBtn and NoAdsBtn.
        rateBtn = GameObject.Find("RateBtn");
        noadsBtn = GameObject.Find("NoAdsBtn");

    }
    int itemBalance = 0;
    void Update()
    {
        // Read every frame, so a value of 1 written to purchased takes effect on the next frame
        // without reloading the scene.
        itemBalance = PlayerPrefs.GetInt("purchased", 0);
        if (itemBalance == 1)
        {
            noadsBtn.SetActive(false);
            // Sent every frame while the flag is 1, so a banner shown by a ShowBanner message is
            // hidden again on the following frame.
            admb.SendMessage("HideBanner");
        }
        else
        {
            // Without a purchase, the no-ads button is shown only while AdsPritaRen.deleteCanvas is
            // true, which is the same condition OnClick requires.
            noadsBtn.SetActive(AdsPritaRen.deleteCanvas);
        }
        rateBtn.SetActive(AdsPritaRen.deleteCanvas);

    }
    /// <summary>
    /// Waits the given delay, then the end of the frame so ReadPixels copies a fully rendered
    /// frame. It saves that frame as a PNG in persistentDataPath and, outside the editor, opens the
    /// Android share chooser for it.
    /// </summary>
    System.Collections.IEnumerator ShareScreenshot(float delay)
    {
        // Set before the delay, so a second tap during those 0.25 s starts no other capture.
        isProcessing = true;
        // WaitForSeconds runs on scaled time, so with timeScale 0 the share would never go on;
        // OnClick sets it to 1 before starting this.
        yield return new WaitForSeconds(delay);
        yield return new WaitForEndOfFrame();
    
        // The finally clears isProcessing even when saving or the Android call throws.
        try
        {
            // Captures the full screen, for example 1920x1080, as RGB24 with mipmaps enabled. A new
            // texture is created on every share and destroyed once encoded.
            Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
            screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenTexture.Apply();
    
            byte[] dataToSave = screenTexture.EncodeToPNG();
            Destroy(screenTexture);
    
            // The name has one-second resolution, so two shares within the same second write to
            // the same file.
            string destination = System.IO.Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
            System.IO.File.WriteAllBytes(destination, dataToSave);
    
            // In the editor the PNG is still written, but no share sheet opens.
            if(!Application.isEditor)
            {
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            
                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                // Current Android versions refuse a file:// URI to app storage, so the PNG goes out as
                // a content:// URI of the app's FileProvider (Plugins/Android/ShareProvider.androidlib)
                // with read permission granted to the app the user picks.
                AndroidJavaClass providerClass = new AndroidJavaClass("androidx.core.content.FileProvider");
                AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", destination);
                // The authority is the package name plus .shareprovider. It has to match the
                // authority declared for the FileProvider, or getUriForFile throws.
                AndroidJavaObject uriObject = providerClass.CallStatic<AndroidJavaObject>("getUriForFile", currentActivity, currentActivity.Call<string>("getPackageName") + ".shareprovider", fileObject);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
                intentObject.Call<AndroidJavaObject>("addFlags", intentClass.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION"));
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), Texts.lang["share message"]);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Super Pablo World");
                intentObject.Call<AndroidJavaObject>("setType", "image/png");
            
                // Wrapping the intent in a chooser makes Android ask for the target app on every
                // share instead of reusing a default one.
                AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, Texts.lang["share using"]);
                currentActivity.Call("startActivity", jChooser);
            }
        }
        finally
        {
            isProcessing = false;       
        }
    }
    
    /// <summary>
    /// After the delay, on Android or iOS it asks Soomla to buy the no-ads item, unless the item's
    /// balance is already at least 1. On any other platform it makes no purchase and only sets a
    /// thank-you message. The waiting text goes to IAPHandler.errorMsg, while the other two
    /// outcomes go to this class's own errorMsg. The purchased flag that Update reads is not
    /// written here.
    /// </summary>
    System.Collections.IEnumerator StoreOperation(float delay)
    {
        yield return new WaitForSeconds(delay);
        IAPHandler.errorMsg = "waiting...connecting to store";

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (StoreInventory.GetItemBalance(SoomlaAssets.NO_ADS_LTVG.ItemId) < 1)
            {
                StoreInventory.BuyItem(SoomlaAssets.NO_ADS_LTVG.ItemId);
            }
            else
            {
                errorMsg = "you have already \n bought that item";
            }
        }
        else
        {
            errorMsg = "thank for your purchase!";
        }

    }
    #endregion
    public enum ButtonType { restart, menu, showLevels, sound, rate, leaderboards, back, loadChocolate, loadCaramelo, loadAlgodon, lvl1, lvl2, lvl3, lvl4, lvl5, lvl6, lvl7, lvl8, lvl9, next, continueLvl, pause, langEn, langBra, langEsp, soundBtnLbl, loadOptions, loadAbout, loadHelp, noAdsBtn, share, restoreBtn, credits };

    /// <summary>
    /// Target of the delayed Invoke calls. It loads whatever GameConfig.currentLevel holds when it
    /// runs, so each case sets the level name before calling Invoke.
    /// </summary>
    private void LoadLevel()
    {
        Application.LoadLevel(GameConfig.currentLevel);
    }

    void OnClick()
    {
        // Runs before the gate below, so even an ignored click restores normal time and plays the
        // click sound. The pause case sets timeScale to 0 after this line.
        Time.timeScale = 1f;
        GameObject.FindGameObjectWithTag("Audio").SendMessage("PlayButton");

        #region HANDLE DELETE CANVAS
        if (AdsPritaRen.deleteCanvas || !AdsPritaRen.hassConnection)
        {

            #region SWITCH BUTTON TYPES
            switch (btnType)
            {

                case ButtonType.menu:
                    GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowBanner");
                    Application.LoadLevel(GameConfig.startMenu);
                    break;

                case ButtonType.restart:
                    GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowInterstitial");
                    // Needs a child named Loading three parents up. Hiding this button's parent
                    // panel then stops further taps on it during the one-second wait.
                    this.transform.parent.parent.parent.FindChild("Loading").gameObject.SetActive(true);
                    this.transform.parent.gameObject.SetActive(false);
                    Invoke("LoadLevel", loadAfterSec);
                    break;

                case ButtonType.showLevels:
                    Application.LoadLevel(GameConfig.levelsMenu);
                    break;

                case ButtonType.sound:
                    soundIsOn = !soundIsOn;
                    // Volume is either 0 or 1: muting goes through the global listener rather than
                    // stopping sources, and unmuting restarts the menu music.
                    AudioListener.volume = (soundIsOn) ? 1 : 0;

                    if (soundIsOn)
                    {
                        GameObject.FindGameObjectWithTag("Audio").SendMessage("PlayMenuAudio");
                    }
                    Debug.Log("audio volume: " + AudioListener.volume);
                    Debug.Log("audio is on: " + soundIsOn);
                    this.GetComponent<UISprite>().spriteName = soundIsOn ? sprSoundOn : sprSoundOff;
                    // Saved at once, so the sound button's Start restores the choice on the next
                    // scene load.
                    PlayerPrefs.SetInt("soundIsOn", (soundIsOn) ? 1 : 0);

                    break;

                case ButtonType.soundBtnLbl:
                    // Same toggle as the sound case, but it updates a label instead of a sprite
                    // and logs nothing.
                    soundIsOn = !soundIsOn;
                    AudioListener.volume = (soundIsOn) ? 1 : 0;

                    if (soundIsOn)
                    {
                        GameObject.FindGameObjectWithTag("Audio").SendMessage("PlayMenuAudio");
                    }
                    this.GetComponent<UILabel>().text = Texts.lang[soundIsOn ? "DEACTIVATE".ToLower() : "ACTIVATE".ToLower()];
                    PlayerPrefs.SetInt("soundIsOn", (soundIsOn) ? 1 : 0);

                    break;

                case ButtonType.rate:
                    Application.OpenURL(GameConfig.rateAndroidLink);
                    break;

                case ButtonType.leaderboards:
                    Social.ShowLeaderboardUI();
                    break;

                case ButtonType.back:
                    Application.LoadLevel(GameConfig.startMenu);
                    break;

                case ButtonType.loadChocolate:
                    Application.LoadLevel(GameConfig.chocolateSubmenu);
                    break;

                case ButtonType.loadCaramelo:
                    Application.LoadLevel(GameConfig.carameloSubmenu);
                    break;

                case ButtonType.loadAlgodon:
                    Application.LoadLevel(GameConfig.algodonSubmenu);
                    break;

                // Buttons lvl1 to lvl3 start the chocolate levels, lvl4 to lvl6 the caramelo
                // levels and lvl7 to lvl9 the algodon levels. Each one stops the menu music,
                // requests an interstitial and shows the Loading child two parents up, one level
                // shallower than for restart. It then loads the level after loadAfterSec.
                case ButtonType.lvl1:
                    AudioController.Instance.StopMenuAudio();
                    GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowInterstitial");
                    this.transform.parent.parent.FindChild("Loading").gameObject.SetActive(true);
                    this.transform.parent.gameObject.SetActive(false);
                    GameConfig.currentLevel = GameConfig.LevelScenes.Primer_nivel_chocolate.ToString();
                    Invoke("LoadLevel", loadAfterSec);
                    break;

                case ButtonType.lvl2:
                    AudioController.Instance.StopMenuAudio();
                    GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowInterstitial");
                    this.transform.parent.parent.FindChild("Loading").gameObject.SetActive(true);
                    this.transform.parent.gameObject.SetActive(false);
                    GameConfig.currentLevel = GameConfig.LevelScenes.Segundo_nivel_chocolate.ToString();
                    Invoke("LoadLevel", loadAfterSec);
                    break;

                case ButtonType.lvl3:
                    AudioController.Instance.StopMenuAudio();
                    GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowInterstitial");
                    this.transform.parent.parent.FindChild("Loading").gameObject.SetActive(true);
                    this.transform.parent.gameObject.SetActive(false);
                    GameConfig.currentLevel = GameConfig.LevelScenes.Tercer_nivel_chocolate.ToString();
                    Invoke("LoadLevel", loadAfterSec);
                    break;

                case ButtonType.lvl4:
                    AudioController.Instance.StopMenuAudio();
                    GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowInterstitial");
                    this.transform.parent.parent.FindChild("Loading").gameObject.SetActive(true);
                    this.transform.parent.gameObject.SetActive(false);
                    GameConfig.currentLevel = GameConfig.LevelScenes.Primer_nivel_caramelo.ToString();
                    Invoke("LoadLevel", loadAfterSec);
                    break;

                case ButtonType.lvl5:
                    AudioController.Instance.StopMenuAudio();
                    GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowInterstitial");
                    this.transform.parent.parent.FindChild("Loading").gameObject.SetActive(true);
                    this.transform.parent.gameObject.SetActive(false);
                    GameConfig.currentLevel = GameConfig.LevelScenes.segundo_nivel_caramelo.ToString();
                    Invoke("LoadLevel", loadAfterSec);
                    break;

                case ButtonType.lvl6:
                    AudioController.Instance.StopMenuAudio();
                    GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowInterstitial");
                    this.transform.parent.parent.FindChild("Loading").gameObject.SetActive(true);
                    this.transform.parent.gameObject.SetActive(false);
                    GameConfig.currentLevel = GameConfig.LevelScenes.Tercer_nivel_caramelo.ToString();
                    Invoke("LoadLevel", loadAfterSec);
                    break;

                case ButtonType.lvl7:
                    AudioController.Instance.StopMenuAudio();
                    GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowInterstitial");
                    this.transform.parent.parent.FindChild("Loading").gameObject.SetActive(true);
                    this.transform.parent.gameObject.SetActive(false);
                    GameConfig.currentLevel = GameConfig.LevelScenes.Primer_nivel_algodon.ToString();
                    Invoke("LoadLevel", loadAfterSec);
                    break;

                case ButtonType.lvl8:
                    AudioController.Instance.StopMenuAudio();
                    GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowInterstitial");
                    this.transform.parent.parent.FindChild("Loading").gameObject.SetActive(true);
                    this.transform.parent.gameObject.SetActive(false);
                    GameConfig.currentLevel = GameConfig.LevelScenes.Segundo_nivel_algodon.ToString();
                    Invoke("LoadLevel", loadAfterSec);
                    break;

                case ButtonType.lvl9:
                    AudioController.Instance.StopMenuAudio();
                    GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowInterstitial");
                    this.transform.parent.parent.FindChild("Loading").gameObject.SetActive(true);
                    this.transform.parent.gameObject.SetActive(false);
                    GameConfig.currentLevel = GameConfig.LevelScenes.Tercer_nivel_algodon.ToString();
                    Invoke("LoadLevel", loadAfterSec);
                    break;

                case ButtonType.next:
                    AudioController.Instance.PlayMenuAudio();
                    GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowBanner");
                    this.transform.parent.gameObject.SetActive(false);

                    // Enum.Parse throws if currentLevel is not exactly the name of a LevelScenes
                    // value.
                    GameConfig.LevelScenes previousLvl = (GameConfig.LevelScenes)System.Enum.Parse(typeof(GameConfig.LevelScenes), GameConfig.currentLevel);

                    // Adding 1 twice makes nextLvl the underlying value of the following level
                    // plus 1, the same numbering that unlockedLevelId and MenuWindowCntr use. For
                    // example, a current level with value 0 gives nextLvl 2, and currentLevel
                    // becomes the name of value 1.
                    int nextLvl = (int)previousLvl + 1;
                    nextLvl++;

                    // Progress only rises, so replaying an earlier level never lowers
                    // unlockedLevelId. The value is kept in memory here, and MenuWindowCntr.Start
                    // writes it to PlayerPrefs.
                    if (nextLvl > GameConfig.unlockedLevelId)
                    {
                        //is unlocked at the moment
                        GameConfig.unlockedLevelId = nextLvl;
                    }
                    GameConfig.currentLevel = ((GameConfig.LevelScenes)(nextLvl - 1)).ToString();

                    // Ids 4 and 7 open a new world, so the world picker is shown. Other ids up to
                    // 9 return to their world's submenu, and anything past 9 goes to the about
                    // scene. For example, nextLvl 5 loads carameloSubmenu.
                    if (nextLvl == 4 || nextLvl == 7)
                    {
                        Application.LoadLevel(GameConfig.levelsMenu);
                    }
                    else if (nextLvl <= 3)
                    {
                        Application.LoadLevel(GameConfig.chocolateSubmenu);
                    }
                    else if (nextLvl <= 6)
                    {
                        Application.LoadLevel(GameConfig.carameloSubmenu);
                    }
                    else if (nextLvl <= 9)
                    {
                        Application.LoadLevel(GameConfig.algodonSubmenu);
                    }
                    else
                    {
                        Application.LoadLevel(GameConfig.about);
                    }
                    break;

                case ButtonType.continueLvl:
                    Time.timeScale = 1f;
                    // The pause panel is two parents up, with GameCntr as its sibling; this
                    // reverses what the pause case does.
                    this.transform.parent.parent.gameObject.SetActive(false);
                    this.transform.parent.parent.parent.FindChild("GameCntr").gameObject.SetActive(true);
                    break;

                case ButtonType.pause:
                    this.transform.parent.parent.FindChild("Pause").gameObject.SetActive(true);
                    this.transform.parent.parent.FindChild("GameCntr").gameObject.SetActive(false);
                    // Set last: OnClick's first line has already set timeScale to 1, so the pause
                    // only holds because this assignment comes after it.
                    Time.timeScale = 0f;
                    break;
                case ButtonType.langEn:
                    Texts.SetEN();
                    // Reloading the current scene runs Start again, so text such as the sound
                    // label is looked up once more in the newly selected language.
                    Application.LoadLevel(Application.loadedLevelName);
                    break;

                case ButtonType.langEsp:
                    Texts.SetES();
                    Application.LoadLevel(Application.loadedLevelName);
                    break;
                case ButtonType.langBra:
                    Texts.SetPT();
                    Application.LoadLevel(Application.loadedLevelName);
                    break;
                case ButtonType.loadAbout:
                
                    Application.LoadLevel(GameConfig.about);
                    break;

                case ButtonType.loadHelp:
                    Application.LoadLevel(GameConfig.help);
                    break;

                case ButtonType.loadOptions:
                    Application.LoadLevel(GameConfig.options);
                    break;

                case ButtonType.share:
                    // isProcessing blocks a new capture from the click until the share ends.
                    if (!isProcessing)
                        StartCoroutine(ShareScreenshot(0.25f));
                    break;

                case ButtonType.noAdsBtn:
                    StartCoroutine(StoreOperation(0.25f));
                    break;

                case ButtonType.restoreBtn:
                    if (!restoreButtonClicked)
                    {
                        restoreButtonClicked = true;
                    }
                    break;

                case ButtonType.credits:
                    // Credits reuse the about scene, the same scene the next case loads after the
                    // last level.
                    Application.LoadLevel(GameConfig.about);
                    break;
            }

            #endregion

        }

        #endregion
    }
}
