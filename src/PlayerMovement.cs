using UnityEngine;

/// <summary>
/// The "Player"-tagged hero: runs, jumps, shoots, and receives the messages of enemies, zones and pickups.
/// </summary>
public class PlayerMovement : MonoBehaviour {
    public float speed = 5f;
    public float jumpSpeed = 10f;
    public int lives = 3;
    public GameObject bulletPrefab;
    public AudioSource killSound;
    int h;
    int facing = 1;
    bool grounded;
    int jelly;

    // Held until the next call, as the HUD sends it on press and release.
    public void SetH (int newH) {
        h = newH;
        if (h != 0) {
            facing = h;
        }
    }

    void Update () {
        transform.position += new Vector3 (h * speed * Time.deltaTime, 0, 0);
    }

    public void Jump () {
        if (!grounded) {
            return;
        }
        grounded = false;
        Rigidbody2D body = GetComponent<Rigidbody2D> ();
        body.velocity = new Vector2 (body.velocity.x, jumpSpeed);
    }

    public void Shoot () {
        GameObject go = Instantiate (bulletPrefab, transform.position, Quaternion.identity) as GameObject;
        go.SendMessage ("SetDirection", facing);
    }

    void OnCollisionEnter2D (Collision2D other) {
        if (LayerMask.LayerToName (other.gameObject.layer) == "Ground") {
            grounded = true;
        }
    }

    void ChangeLives (int n) {
        lives += n;
        if (lives <= 0) {
            Application.LoadLevel (GameConfig.currentLevel);
        }
    }

    // Saved per level, where the level-completed screen reads it.
    void AddGragea () {
        jelly++;
        GameConfig.LevelScenes curLevel = (GameConfig.LevelScenes) System.Enum.Parse (typeof(GameConfig.LevelScenes), GameConfig.currentLevel);
        PlayerPrefs.SetInt ("lvl-" + ((int) curLevel + 1) + "jelly", jelly);
    }

    void KillIfGrounded () {
        if (grounded) {
            ChangeLives (-1);
        }
    }

    void PlayKillEnemySound () {
        killSound.Play ();
    }
}
