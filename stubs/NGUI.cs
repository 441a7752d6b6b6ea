// Stand-in for NGUI's widgets: a widget base with a color, UILabel with its text and UISprite with its
// sprite name and fill. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}
