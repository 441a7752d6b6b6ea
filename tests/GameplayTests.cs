/*
 * Drives gameplay components through scripted frames and messages and checks what they change: the
 * jelly enemy's shooting, damage, death and boss behavior, pickups, HUD buttons, hero bullets,
 * hazard zones, the moving platform, the player's jumps and saves, and the level music. Each test
 * builds only the objects a component reads, sends Unity messages by name with SendMessage,
 * advances time with Run or Engine.Step, and asserts on fields, transforms, PlayerPrefs and the
 * loaded level. ShotRecorder's static list is shared by all tests and is cleared whenever Enemy
 * builds an enemy.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Put on a bullet prefab, it records the direction each shot is sent.</summary>
public class ShotRecorder : MonoBehaviour
{
    /// <summary>
    /// Static so that shots from every cloned bullet land in one list, which outlives a single
    /// test.
    /// </summary>
    public static readonly List<int> directions = new List<int>();
    /// <summary>
    /// Gets the direction from a SetDirection message sent to the bullet. A left-shooting enemy is
    /// expected to send -1, and one shooting both ways 1 and then -1.
    /// </summary>
    void SetDirection(int dir) { directions.Add(dir); }
}

public class GameplayTests : SceneTest
{
    readonly PlayerMovement player;

    public GameplayTests() { player = Player(); }

    /// <summary>
    /// Builds a jelly enemy on the Enemy layer with the components its script reads, a hidden
    /// particle child, and a bullet prefab that carries ShotRecorder. It then steps one frame so
    /// the scripts have started. A 1 s interval lets shot counts follow directly from elapsed time.
    /// </summary>
    GelatinaEnemigoObj Enemy(GelatinaEnemigoObj.ShootingType type)
    {
        GelatinaEnemigoObj enemy = Make("Gelatina").AddComponent<GelatinaEnemigoObj>();
        enemy.shootingType = type;
        enemy.gameObject.layer = LayerMask.NameToLayer("Enemy");
        enemy.gameObject.AddComponent<Animator>();
        enemy.gameObject.AddComponent<SpriteRenderer>();
        enemy.gameObject.AddComponent<Collider2D>();
        enemy.particle = Make("Particle", enemy.transform);
        enemy.particle.SetActive(false);
        GameObject bullet = Make("EnemyBullet");
        bullet.AddComponent<ShotRecorder>();
        enemy.bulletPrefab = bullet.AsPrefab();
        enemy.shootPst = enemy.transform;
        enemy.shootingInterval = 1f;
        ShotRecorder.directions.Clear();
        Engine.Step(frame);
        return enemy;
    }

    [Fact]
    public void JellyEnemyShootsWhileVisibleHurtsThePlayerAndDiesOfThreeHits()
    {
        // Shooting starts on OnBecameVisible. Just over one interval, about 63 frames of 1/60 s,
        // gives one volley, which for ShootingType.both is a right shot and then a left one.
        GelatinaEnemigoObj enemy = Enemy(GelatinaEnemigoObj.ShootingType.both);
        enemy.SendMessage("OnBecameVisible");
        Run(1.05f);
        Assert.Equal(new[] { 1, -1 }, ShotRecorder.directions);

        // Touching the enemy takes one of the player's three lives.
        enemy.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Assert.Equal(2, player.lives);

        // A hit flashes the sprite to alpha 0.1, and it is opaque again 0.1 s later.
        enemy.SendMessage("Damage");
        Assert.Equal(0.1f, enemy.GetComponent<SpriteRenderer>().color.a);
        Run(0.1f);
        Assert.Equal(1f, enemy.GetComponent<SpriteRenderer>().color.a);

        // The third hit plays the kill sound at once. One frame later the enemy is destroyed and
        // its particle shown, and the particle is gone within 0.3 s.
        enemy.SendMessage("Damage");
        enemy.SendMessage("Damage");
        Assert.True(player.killSound.isPlaying);
        Engine.Step(frame);
        GameObject particle = enemy.particle;
        // Unity's bool conversion of a destroyed object is false, which is how these asserts check
        // destruction.
        Assert.False(enemy);
        Assert.True(particle && particle.activeInHierarchy);
        Run(0.3f);
        Assert.False(particle);
    }

    [Fact]
    public void EnemyKeepsOneShootingChainAndStopsWhenInvisible()
    {
        // A second OnBecameVisible must not start a second loop. With a 1 s interval, 2.05 s gives
        // two shots from one loop, or four from two.
        GelatinaEnemigoObj enemy = Enemy(GelatinaEnemigoObj.ShootingType.left);
        enemy.SendMessage("OnBecameVisible");
        enemy.SendMessage("OnBecameVisible");
        Run(2.05f);
        Assert.Equal(new[] { -1, -1 }, ShotRecorder.directions);

        // After OnBecameInvisible, three more seconds add no shot.
        enemy.SendMessage("OnBecameInvisible");
        Run(3f);
        Assert.Equal(2, ShotRecorder.directions.Count);
    }

    [Fact]
    public void BossGrowsShootsFasterDownTo02FillsItsBarAndRemovesItsWallOnDeath()
    {
        GelatinaEnemigoObj boss = Enemy(GelatinaEnemigoObj.ShootingType.right);
        boss.isBoss = true;
        boss.lives = 25;
        boss.deleteAfterDeath = Make("Wall");
        boss.bossLivesCont = Make("BossBar");
        boss.bossLivesCont.SetActive(false);
        boss.livesSpr = boss.bossLivesCont.AddComponent<UISprite>();
        boss.healthbarColor = new Color(0.5f, 0.5f, 0.5f);
        boss.SendMessage("OnBecameVisible");
        Assert.True(boss.bossLivesCont.activeSelf);

        // After two hits the scale is 1.05² = 1.1025, the interval has fallen from 1 to 0.8, the
        // bar fills 23/25, and the bar's red has risen 10/255 from 0.5.
        boss.SendMessage("Damage");
        boss.SendMessage("Damage");
        Assert.Equal(1.1025, boss.transform.localScale.x, 4);
        Assert.Equal(0.8, boss.shootingInterval, 4);
        Assert.Equal(23 / 25.0, boss.livesSpr.fillAmount, 4);
        Assert.Equal(0.5 + 10 / 255.0, boss.livesSpr.color.r, 4);

        // These 23 hits make 25 in all. The interval is expected to stop at 0.2, and a frame later
        // the wall is destroyed and the bar hidden.
        for (int i = 0; i < 23; i++) boss.SendMessage("Damage");
        Assert.Equal(0.2f, boss.shootingInterval);
        Engine.Step(frame);
        Assert.False(boss.deleteAfterDeath);
        Assert.False(boss.bossLivesCont.activeSelf);
    }

    [Fact]
    public void CandyGivesOneJellyBeanOnceAndLifePickupGivesALife()
    {
        GrageaObj candy = Make("Gragea").AddComponent<GrageaObj>();
        candy.gameObject.AddComponent<Animator>();
        GrageaObj life = Make("Life").AddComponent<GrageaObj>();
        life.objIsLives = true;
        Engine.Step(frame);

        // Two touches count one jelly bean, saved under lvl-1 because SceneTest sets
        // Primer_nivel_chocolate. The life pickup raises lives from 3 to 4.
        candy.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        candy.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        life.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Engine.Step(frame);
        Assert.Equal(1, PlayerPrefs.GetInt("lvl-1jelly"));
        Assert.Equal(4, player.lives);
        Assert.False(candy);
        Assert.False(life);
    }

    [Fact]
    public void HudHoldsTheDirectionUntilReleaseAndJumpsAndShootsOnPress()
    {
        HUDButton Hud(HUDButton.ButtonType type)
        {
            HUDButton hud = Make(type.ToString()).AddComponent<HUDButton>();
            hud.type = type;
            hud.player = player;
            return hud;
        }
        HUDButton left = Hud(HUDButton.ButtonType.left), jump = Hud(HUDButton.ButtonType.jump), shoot = Hud(HUDButton.ButtonType.shoot);
        Ground(player);
        Engine.Step(frame);

        // Holding left for 1 s, releasing, and waiting 1 s ends at x = -5. So the player moves 5
        // units per second, and only while the button is held.
        left.SendMessage("OnPress", true);
        Run(1f);
        left.SendMessage("OnPress", false);
        Run(1f);
        Assert.Equal(-5, player.transform.position.x, 3);

        // A release does not jump. Only a press sets the vertical velocity, and only because
        // Ground ran first.
        jump.SendMessage("OnPress", false);
        Assert.Equal(0f, player.GetComponent<Rigidbody2D>().velocity.y);
        jump.SendMessage("OnPress", true);
        Assert.Equal(player.jumpSpeed, player.GetComponent<Rigidbody2D>().velocity.y);

        // The bullet faces left (-1) because the last move was to the left.
        shoot.SendMessage("OnPress", true);
        Engine.Step(frame);
        Assert.Equal(-1, GameObject.Find("Bullet(Clone)").GetComponent<HeroBulletObj>().direction);
    }

    [Fact]
    public void HeroBulletFliesAndIsGoneOnAnEnemyOnGroundOrOffScreen()
    {
        GelatinaEnemigoObj enemy = Enemy(GelatinaEnemigoObj.ShootingType.left);
        HeroBulletObj Shot()
        {
            HeroBulletObj bullet = Make("Shot").AddComponent<HeroBulletObj>();
            bullet.SendMessage("SetDirection", -1);
            return bullet;
        }
        HeroBulletObj toEnemy = Shot(), toGround = Shot(), offScreen = Shot();
        // In 0.5 s each bullet reaches x = -250, which is 500 units per second.
        Run(0.5f);
        Assert.Equal(-250, toEnemy.transform.position.x, 2);

        GameObject ground = Make("Ground");
        ground.layer = LayerMask.NameToLayer("Ground");
        // A bullet ends in three ways: on an enemy, which also takes one of its three lives; on a
        // Ground-layer collider; or off screen. Each is gone after the next frame.
        toEnemy.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
        toGround.SendMessage("OnTriggerEnter2D", ground.AddComponent<Collider2D>());
        offScreen.SendMessage("OnBecameInvisible");
        Engine.Step(frame);
        Assert.Equal(2, enemy.lives);
        Assert.False(toEnemy);
        Assert.False(toGround);
        Assert.False(offScreen);
    }

    [Fact]
    public void HazardZoneCostsThePlayerALifeOnEachEntry()
    {
        HeroZoneKiller zone = Make("Spikes").AddComponent<HeroZoneKiller>();
        // Two entries cost two lives. A collider on another object costs none.
        zone.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        zone.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        zone.SendMessage("OnTriggerEnter2D", Make("Rock").AddComponent<Collider2D>());
        Assert.Equal(1, player.lives);
    }

    [Fact]
    public void PlatformMovesBackAndForthScaledAndCarriesThePlayerWhileOverlapping()
    {
        // At scene scale 0.5 the platform covers 60 units in the first second, and the player it
        // carries covers 30 in the next half second.
        CameraMovement.sceneScaleX = 0.5f;
        HorizontalMov platform = Make("Platform").AddComponent<HorizontalMov>();
        platform.gameObject.AddComponent<SpriteRenderer>().size = new Vector3(100, 10, 0);
        player.gameObject.AddComponent<SpriteRenderer>().size = new Vector3(10, 10, 0);
        player.transform.position = new Vector3(0, 10, 0);
        platform.SendMessage("OnCollisionEnter2D", new Collision2D(player.gameObject));

        Run(1f);
        Assert.Equal(60, platform.transform.position.x, 1);
        Assert.Equal(platform.transform, player.transform.parent);
        float carriedFrom = player.transform.position.x;
        Run(0.5f);
        Assert.Equal(carriedFrom + 30, player.transform.position.x, 1);

        // Once the player no longer overlaps the platform, it is unparented. The platform is
        // checked only within a range.
        player.transform.position = new Vector3(500, 10, 0);
        Run(1f);
        Assert.Null(player.transform.parent);
        Assert.InRange(platform.transform.position.x, 85, 95);
    }

    [Fact]
    public void MuffinZoneKillsOnlyAGroundedPlayer()
    {
        // The zone costs a life only after the player has touched the ground.
        MuffinKillerZone muffin = Make("Muffin").AddComponent<MuffinKillerZone>();
        muffin.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Assert.Equal(3, player.lives);
        Ground(player);
        muffin.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Assert.Equal(2, player.lives);
    }

    [Fact]
    public void PlayerJumpsOnlyFromTheGroundSavesJellyForItsLevelAndRestartsItAtNoLives()
    {
        // A jump in the air does nothing. After Ground one jump works, and once the velocity is
        // zeroed a second jump does nothing.
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        player.Jump();
        Assert.Equal(0f, body.velocity.y);
        Ground(player);
        player.Jump();
        body.velocity = new Vector2(0, 0);
        player.Jump();
        Assert.Equal(0f, body.velocity.y);

        // Tercer_nivel_caramelo's jelly is saved under lvl-6. Losing the last life saves the two
        // beans collected and reloads the same level.
        GameConfig.currentLevel = GameConfig.LevelScenes.Tercer_nivel_caramelo.ToString();
        player.lives = 1;
        player.SendMessage("AddGragea");
        player.SendMessage("AddGragea");
        player.SendMessage("ChangeLives", -1);
        Assert.Equal(2, PlayerPrefs.GetInt("lvl-6jelly"));
        Assert.Equal("Tercer_nivel_caramelo", Application.loadedLevelName);
    }

    [Fact]
    public void LevelMusicPausesTheCameraMusicWhenEnabled()
    {
        // The camera's music is paused after the first frame, and again each time the LevelMusic
        // object is re-enabled.
        Camera camera = Make("Main Camera").AddComponent<Camera>();
        AudioSource music = camera.gameObject.AddComponent<AudioSource>();
        music.Play();
        LevelMusic levelMusic = Make("LevelMusic").AddComponent<LevelMusic>();
        levelMusic.mainCamera = camera;
        Engine.Step(frame);
        Assert.False(music.isPlaying);
        music.Play();
        levelMusic.gameObject.SetActive(false);
        levelMusic.gameObject.SetActive(true);
        Assert.False(music.isPlaying);
    }
}
