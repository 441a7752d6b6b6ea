// Plays the engine's part: builds a start menu and one level in code from the game's classes, runs
// frames and sends the player's input, printing what each step shows.
using System;
using UnityEngine;

const float frame = 1f / 60f;

GameObject Make(string name, Transform parent = null, string tag = "Untagged") {
    GameObject go = new GameObject(name) { tag = tag };
    go.transform.parent = parent;
    return go;
}
MenuButton Button(string name, MenuButton.ButtonType type, Transform parent = null) {
    MenuButton button = Make(name, parent).AddComponent<MenuButton>();
    button.btnType = type;
    return button;
}
void Run(float seconds) { for (int i = 0; i < seconds / frame; i++) Engine.Step(frame); }
void Click(Component button) { button.SendMessage("OnClick"); Engine.Step(frame); }

// What every scene holds: the audio, the ads receiver and the rate and no-ads buttons.
void BuildCommon() {
    AudioController audio = Make("Audio", null, "Audio").AddComponent<AudioController>();
    audio.menuAudio = audio.gameObject.AddComponent<AudioSource>();
    audio.buttonAudio = audio.gameObject.AddComponent<AudioSource>();
    Make("AdMob", null, "AdMob").AddComponent<AdsPritaRen>();
    Button("RateBtn", MenuButton.ButtonType.rate);
    Button("NoAdsBtn", MenuButton.ButtonType.noAdsBtn);
}

// The start menu: a translated label, the sound and language buttons, and a level button beside Loading.
UILabel playLbl = null, soundLbl = null;
MenuButton langEsp = null, lvl1 = null;
void BuildMenu() {
    Engine.Clear();
    BuildCommon();
    playLbl = Make("PlayLbl").AddComponent<UILabel>();
    playLbl.text = "PLAY";
    playLbl.gameObject.AddComponent<LabelLang>();
    soundLbl = Button("SoundLbl", MenuButton.ButtonType.soundBtnLbl).gameObject.AddComponent<UILabel>();
    langEsp = Button("LangEsp", MenuButton.ButtonType.langEsp);
    Transform root = Make("UI Root").transform;
    Make("Loading", root).SetActive(false);
    lvl1 = Button("Lvl1", MenuButton.ButtonType.lvl1, Make("Levels", root).transform);
    Application.loadedLevelName = GameConfig.startMenu;
    Engine.Step(frame);
}

BuildMenu();
Console.WriteLine("menu label: " + playLbl.text + ", sound label: " + soundLbl.text);
Click(soundLbl);
Console.WriteLine("sound clicked, label: " + soundLbl.text);
Click(langEsp);
if (Application.loadedLevelName == GameConfig.startMenu) BuildMenu();
Console.WriteLine("after the language switch: " + playLbl.text + ", sound label: " + soundLbl.text);
Click(lvl1);
Console.WriteLine("level button clicked, scene now: " + Application.loadedLevelName);
Run(1f);
Console.WriteLine("one second later, scene now: " + Application.loadedLevelName);

// The level: the hero on the ground, the HUD, a jelly enemy, a candy, the pause panels and the
// level-completed panel.
Engine.Clear();
BuildCommon();
GameObject Bullet(string name) {
    GameObject prefab = Make(name);
    prefab.AddComponent<HeroBulletObj>();
    return prefab.AsPrefab();
}
GameObject bullet = Bullet("HeroBullet");
PlayerMovement player = Make("Player", null, "Player").AddComponent<PlayerMovement>();
player.bulletPrefab = bullet;
player.killSound = player.gameObject.AddComponent<AudioSource>();
player.gameObject.AddComponent<Rigidbody2D>();
Collider2D playerCollider = player.gameObject.AddComponent<Collider2D>();
GameObject ground = Make("Ground");
ground.layer = LayerMask.NameToLayer("Ground");
HUDButton HUD(HUDButton.ButtonType type) {
    HUDButton hud = Make(type + "Btn").AddComponent<HUDButton>();
    hud.type = type;
    hud.player = player;
    return hud;
}
HUDButton right = HUD(HUDButton.ButtonType.right), jump = HUD(HUDButton.ButtonType.jump), shoot = HUD(HUDButton.ButtonType.shoot);

GelatinaEnemigoObj enemy = Make("Gelatina").AddComponent<GelatinaEnemigoObj>();
enemy.gameObject.layer = LayerMask.NameToLayer("Enemy");
enemy.transform.position = new Vector3(300, 0, 0);
enemy.gameObject.AddComponent<Animator>();
enemy.gameObject.AddComponent<SpriteRenderer>();
Collider2D enemyCollider = enemy.gameObject.AddComponent<Collider2D>();
enemy.particle = Make("Particle", enemy.transform);
enemy.particle.SetActive(false);
enemy.bulletPrefab = Bullet("EnemyBullet");
enemy.shootPst = enemy.transform;
enemy.shootingInterval = 2f;

GrageaObj candy = Make("Gragea").AddComponent<GrageaObj>();
candy.gameObject.AddComponent<Animator>();

Transform hud = Make("HUD Root").transform;
MenuButton pause = Button("PauseBtn", MenuButton.ButtonType.pause, Make("GameCntr", hud).transform);
GameObject pausePanel = Make("Pause", hud);
MenuButton continueLvl = Button("ContinueBtn", MenuButton.ButtonType.continueLvl, Make("Window", pausePanel.transform).transform);

LevelCompletedCntr completed = Make("LevelCompleted").AddComponent<LevelCompletedCntr>();
completed.googleAnalytics = completed.gameObject.AddComponent<GoogleAnalyticsV3>();
completed.jellyBeansLbl = completed.gameObject.AddComponent<UILabel>();
completed.bottomLeftLbl = Make("TimeLbl").AddComponent<UILabel>();
completed.titleLevelLbl = Make("TitleLbl").AddComponent<UILabel>();
completed.gameObject.SetActive(false);

// The Pause panel is hidden after its button's Start, which finds RateBtn and NoAdsBtn while they are active.
Engine.Step(frame);
pausePanel.SetActive(false);
player.SendMessage("OnCollisionEnter2D", new Collision2D(ground));
enemy.SendMessage("OnBecameVisible");

right.SendMessage("OnPress", true);
Run(1f);
right.SendMessage("OnPress", false);
Console.WriteLine("held right for a second, hero at x = " + player.transform.position.x);
jump.SendMessage("OnPress", true);
Console.WriteLine("jump, vertical speed: " + player.GetComponent<Rigidbody2D>().velocity.y);
while (enemy) {
    shoot.SendMessage("OnPress", true);
    GameObject shot = GameObject.Find("HeroBullet(Clone)");
    while (shot && shot.transform.position.x < enemy.transform.position.x) Engine.Step(frame);
    shot.SendMessage("OnTriggerEnter2D", enemyCollider);
    Engine.Step(frame);
    Console.WriteLine("shot the enemy, its lives: " + enemy.lives + (enemy ? "" : ", it is gone"));
}
candy.SendMessage("OnTriggerEnter2D", playerCollider);
Engine.Step(frame);
Console.WriteLine("candy taken: " + !candy);

Click(pause);
Console.WriteLine("paused: time scale " + Time.timeScale + ", Pause panel shown " + pausePanel.activeSelf);
Click(continueLvl);
Console.WriteLine("continued: time scale " + Time.timeScale + ", Pause panel shown " + pausePanel.activeSelf);

completed.gameObject.SetActive(true);
Engine.Step(frame);
Console.WriteLine("level completed: " + completed.titleLevelLbl.text + ", " + completed.bottomLeftLbl.text + ", jelly beans " + completed.jellyBeansLbl.text);
