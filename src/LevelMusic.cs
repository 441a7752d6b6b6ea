using UnityEngine;

public class LevelMusic : MonoBehaviour {
    public Camera mainCamera;

    void OnEnable () {
        // Pauses the camera's music each time this is enabled. Nothing here resumes it.
        mainCamera.GetComponent<AudioSource>().Pause ();
    }
	
    // Update is called once per frame
    void Update () {
    }
}
