/*
 * Moves a platform back and forth and carries the player while they overlap.
 */
using UnityEngine;

public class HorizontalMov : MonoBehaviour {
    public float moveSpeed = 1f;
    int direction = 1;
    public float movDuration = 120;
    float timeMoving;
    public float minPstX, maxPstX, movAmplitude;
    GameObject player;
    bool playerIsChild;
    public float speed = 2f;
	
    // Use this for initialization
    void Start () {
        // When one bound is zero, it is derived from the other in 64-unit steps. For example,
        // maxPstX 640 with amplitude 4 gives minPstX 640 − 3·64 = 448.
        if (minPstX + maxPstX != 0 && movAmplitude != 0) {
            if (minPstX == 0) {
                minPstX = maxPstX - (movAmplitude - 1) * 64;
            } else if (maxPstX == 0) {
                maxPstX = minPstX + (movAmplitude - 1) * 64;
            }
        }

	speed *= CameraMovement.sceneScaleX;
    }
	
    // Update is called once per frame
    void Update () {
	// Both the speed and the duration are expressed per 60 frames. A movDuration of 120 reverses
	// direction every 2 seconds.
	transform.position += new Vector3 (Time.deltaTime * direction * speed * 60, 0, 0);

	timeMoving += Time.deltaTime;
	if (timeMoving > movDuration / 60) {
	    timeMoving = 0;
	    direction *= -1;
	}
	// The player is parented while the bounds overlap so it rides the platform. Once they separate
	// it is unparented and forgotten until the next collision.
	if (player && renderer.bounds.Intersects(player.renderer.bounds)) {
		player.transform.parent = transform;
		playerIsChild = true;
	} else if (player && playerIsChild) {
            player.transform.parent = null;
        playerIsChild = false;
        player = null;
	}
    }

    void OnCollisionEnter2D (Collision2D other) {
	if (other.transform.tag == "Player") {
	    player = other.gameObject;
	}
    }
}
