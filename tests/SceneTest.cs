using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

// The engine stand-in and the game's settings are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on an empty scene with fresh settings, and builds what the scripts look up.</summary>
public abstract class SceneTest
{
    protected const float frame = 1f / 60f;

    protected SceneTest()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        AdsPritaRen.deleteCanvas = AdsPritaRen.hassConnection = false;
        Application.platform = RuntimePlatform.LinuxEditor;
        Application.loadedLevelName = string.Empty;
        Social.Active = new LocalSocialPlatform();
        Texts.SetEN();
        MenuButton.soundIsOn = true;
        GameConfig.currentLevel = GameConfig.LevelScenes.Primer_nivel_chocolate.ToString();
        GameConfig.unlockedLevelId = 1;
        CameraMovement.sceneScaleX = 1f;
    }

    protected static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        return go;
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < seconds / frame; i++) Engine.Step(frame);
    }

    protected static PlayerMovement Player()
    {
        PlayerMovement player = Make("Player", null, "Player").AddComponent<PlayerMovement>();
        player.killSound = player.gameObject.AddComponent<AudioSource>();
        player.gameObject.AddComponent<Rigidbody2D>();
        player.gameObject.AddComponent<Collider2D>();
        GameObject bullet = Make("Bullet");
        bullet.AddComponent<HeroBulletObj>();
        player.bulletPrefab = bullet.AsPrefab();
        return player;
    }

    protected static void Ground(PlayerMovement player)
    {
        GameObject ground = Make("Ground");
        ground.layer = LayerMask.NameToLayer("Ground");
        player.SendMessage("OnCollisionEnter2D", new Collision2D(ground));
    }

    protected AudioController audio;
    protected AdsPritaRen ads;

    /// <summary>The objects every MenuButton finds: Audio, AdMob, RateBtn and NoAdsBtn.</summary>
    protected void Menu()
    {
        audio = Make("Audio", null, "Audio").AddComponent<AudioController>();
        audio.menuAudio = audio.gameObject.AddComponent<AudioSource>();
        audio.buttonAudio = audio.gameObject.AddComponent<AudioSource>();
        ads = Make("AdMob", null, "AdMob").AddComponent<AdsPritaRen>();
        Make("RateBtn");
        Make("NoAdsBtn");
    }

    protected static MenuButton Button(MenuButton.ButtonType type, Transform parent = null)
    {
        MenuButton button = Make(type.ToString(), parent).AddComponent<MenuButton>();
        button.btnType = type;
        return button;
    }

    /// <summary>Runs a frame first, so the scene has started, then clicks and runs the next frame.</summary>
    protected static void Click(MenuButton button)
    {
        Engine.Step(frame);
        button.SendMessage("OnClick");
        Engine.Step(frame);
    }
}
