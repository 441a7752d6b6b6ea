/*
 * Moves a bullet along its right axis, damages the first Enemy-layer collider it hits and dies on
 * hitting ground or leaving view.
 */
using UnityEngine;

public class HeroBulletObj : MonoBehaviour {
    public float speed = 500f;
    public int direction = 1;

    /// <summary>
    /// Shooters call this through `SendMessage` right after instantiating the bullet.
    /// </summary>
    void SetDirection (int dir) {
	direction = dir;
    }
	
    void Update () {
	// A direction of -1 reverses travel. Speed is in units per second.
	transform.position += direction * transform.right * Time.deltaTime * speed;
    }

    void OnTriggerEnter2D (Collider2D other) {
	if (LayerMask.LayerToName(other.gameObject.layer) == "Enemy") {
		other.gameObject.SendMessage ("Damage");
		Destroy(gameObject);
	} else if (LayerMask.LayerToName(other.gameObject.layer) == "Ground") {
		Destroy(gameObject);
	}
    }

    void OnBecameInvisible () {
	Destroy (gameObject);
    }
}
