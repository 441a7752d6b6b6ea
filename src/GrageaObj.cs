/*
 * Acts as a pickup that, when touched, either sends `AddGragea` or adds one life to the toucher,
 * then removes itself.
 */
using UnityEngine;

public class GrageaObj : MonoBehaviour {
    Animator anim;
    bool grageaIsTaken;
    public bool objIsLives;
	
    // Use this for initialization
    void Start () {
        // Only the non-life pickup animates.
        if (!objIsLives) {
    	    anim = GetComponent<Animator> ();
    	    anim.speed = 0.25f;
        }
    }
	
    void OnTriggerEnter2D (Collider2D other) {
	// The object is only removed at the end of the frame, so this flag stops a second trigger from
	// counting it again.
	if (grageaIsTaken) {
	    return;
	}
	if (!objIsLives) {
	    Destroy (gameObject);
	    other.SendMessage("AddGragea");
	    grageaIsTaken = true;
	} else {
	    other.SendMessage ("ChangeLives", 1);
		grageaIsTaken = true;
		Destroy (gameObject);
	}
    }

    public void FreeGragea () {
	Destroy (gameObject);
    }
}
