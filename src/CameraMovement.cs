using UnityEngine;

public class CameraMovement : MonoBehaviour {
    /// <summary>
    /// Horizontal scale of the scene, 1 at the design resolution.
    /// </summary>
    public static float sceneScaleX = 1f;
}
