/*
 * Costs one life to any Player-tagged collider entering this trigger.
 */
using UnityEngine;

public class HeroZoneKiller : MonoBehaviour {
    void OnTriggerEnter2D (Collider2D other) {
	if (other.tag == "Player") {
	    other.SendMessage ("ChangeLives", -1);
	}
    }
}
