/*
 * Drives an enemy that fires bullets on a timer while on screen, hurts the player on contact and
 * loses a life each time `Damage` is received. `OnBecameVisible` starts a self-repeating `Shoot`
 * chain through `Invoke`, and `OnBecameInvisible` cancels it. The `nowIsShooting` flag keeps the
 * two from starting or stopping the chain twice. As a boss, each hit also speeds up its fire,
 * grows it and updates a health bar.
 */
using UnityEngine;

public class GelatinaEnemigoObj : MonoBehaviour {
    public GameObject particle;
    public GameObject bulletPrefab;
    public enum ShootingType {
	left,
	right,
	both
    };
    public ShootingType shootingType;
    SpriteRenderer sprite;
    public float shootingInterval;
    float shootTime;
    public Transform shootPst;
    bool nowIsShooting;
    public int lives = 3;
    public bool isBoss;
    public GameObject deleteAfterDeath;
    public GameObject bossLivesCont;
    public UISprite livesSpr;
    public Color healthbarColor;

    void Start()
    {
        // Enemies with this tag animate more slowly than the rest.
        if (tag == "Rajoy") {
                GetComponent<Animator>().speed = 0.15f;
        } else {
            GetComponent<Animator>().speed = 0.25f;
        }


        shootTime -= shootingInterval;
        sprite = GetComponent<SpriteRenderer>();

        // The bar's starting colour is captured so each hit can shift it from there.
        if (livesSpr != null) {
            healthbarColor = livesSpr.color;
        }
    }

    void Shoot() {
	shootTime = Time.time;
	switch (shootingType) {
	case ShootingType.both:
	    GameObject go = Instantiate(bulletPrefab, shootPst.position, Quaternion.identity) as GameObject;
	    go.SendMessage("SetDirection", 1);
	    go = Instantiate(bulletPrefab, shootPst.position, Quaternion.identity) as GameObject;
	    go.SendMessage("SetDirection", -1);
	    break;
	case ShootingType.left:
	    go = Instantiate(bulletPrefab, shootPst.position, Quaternion.identity) as GameObject;
            go.SendMessage("SetDirection", -1);
	    break;
	case ShootingType.right:
	    go = Instantiate(bulletPrefab, shootPst.position, Quaternion.identity) as GameObject;
            go.SendMessage("SetDirection", 1);
	    break;
	}
	// Each shot schedules the next one, so firing continues until `CancelInvoke` stops it.
	Invoke("Shoot", shootingInterval);
    }

    void OnBecameVisible() {
	if (nowIsShooting) {
	    return;
	}
	nowIsShooting = true;
	// A boss with no lives left does not restart firing when it comes back into view.
	if (!isBoss || (isBoss && lives > 0)) {
	    Invoke("Shoot", shootingInterval);
	}

    if (bossLivesCont != null) {
        bossLivesCont.SetActive(true);
    }
    }

    void OnBecameInvisible() {
	if (!nowIsShooting) {
	    return;
	}
	nowIsShooting = false;
	CancelInvoke("Shoot");
    }

    void OnTriggerEnter2D(Collider2D other) {
	if (other.tag == "Player") {
	    other.SendMessage("ChangeLives", -1);
	}
    }

    void ResetColor() {
	sprite.color = Color.white;
    }

    void Damage() {
	lives--;
	Color col = sprite.color;
	col.a = 0.1f;
	sprite.color = col;
	// The fade to 10% alpha lasts about three frames, and `ResetColor` then sets the sprite to
	// plain white.
	Invoke("ResetColor", Time.deltaTime * 3f);

    if (isBoss) {
        transform.localScale = transform.localScale * 1.05f;
    // The interval drops 0.1 per hit and is then held at 0.2. For example, 0.35 becomes 0.25, then
    // 0.15, and on the next hit it is set to 0.2.
    if (shootingInterval <= 0.2f) {
        shootingInterval = 0.2f;
    } else {
        shootingInterval -= 0.1f;
    }
        // The bar treats 25 lives as full, so 24 lives gives a fill of 0.96.
        livesSpr.fillAmount = lives / 25f;
        // Each hit moves the colour 5/255 toward red and 5/255 away from green, starting from the
        // last stored colour.
        livesSpr.color = new Color(healthbarColor.r + 5f / 255f, healthbarColor.g - 5f / 255f, healthbarColor.b);
        healthbarColor = livesSpr.color;
    }

	if (lives <= 0) {
        if (isBoss == true) {
            Destroy(deleteAfterDeath);
	        bossLivesCont.SetActive(false);
        }

        GameObject.FindGameObjectWithTag("Player").SendMessage("PlayKillEnemySound");

	    particle.SetActive(true);
	    // The particle is detached so it outlives this object and is removed 0.3 s later.
	    particle.transform.parent = null;
	    Destroy(particle, 0.3f);
	    Destroy(gameObject);
	}
    }
}
