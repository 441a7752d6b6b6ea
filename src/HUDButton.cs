/*
 * Turns NGUI press and release events into `PlayerMovement` input.
 */
using UnityEngine;

public class HUDButton : MonoBehaviour {
    public enum ButtonType {
	left,
	right,
	jump,
	shoot
    };
    public ButtonType type;
    public PlayerMovement player;
	
    void OnPress (bool isPressed) {
        switch (type) {
        // Left and right set the horizontal input while the button is held and clear it on
        // release. Jump and shoot fire only on press.
        case ButtonType.left:
            player.SetH (isPressed ? -1 : 0);
            break;
        case ButtonType.right:
            player.SetH (isPressed ? 1 : 0);
            break;
        case ButtonType.jump:
		if (isPressed) {
				player.Jump ();
			}
            break;
        case ButtonType.shoot:
		if (isPressed) {
				player.Shoot ();
			}
            break;
        }
    }
}
