/*
 * Replaces the text set in the editor with its translation, using the lowercased text as the key
 * into `Texts.lang`.
 */
using UnityEngine;

public class LabelLang : MonoBehaviour {
    public bool isTextMesh;
    private UILabel lbl;
    void Start () {
        if (isTextMesh) {
            TextMesh txt = GetComponent<TextMesh>();
            txt.text = Texts.lang[txt.text.ToLower()];
        } else {
            lbl = GetComponent<UILabel>();
            lbl.text = Texts.lang[lbl.text.ToLower()];
        }
    }
}
