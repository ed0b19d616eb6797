/*
 * When showTopPanel is off, Awake destroys PanelTop and moves PanelMain to the origin with a zero
 * size delta, so it fills its anchored area.
 */
using UnityEngine;

public class MainMenuView : MonoBehaviour {
    public bool showTopPanel;

    // Use this for initialization
    void Awake () {
        if (!showTopPanel)
        {
            Destroy(GameObject.Find("PanelTop"));
            GameObject.Find("PanelMain").GetComponent<RectTransform>().localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            GameObject.Find("PanelMain").GetComponent<RectTransform>().sizeDelta = new Vector2(0.0f, 0.0f);
        }
    }
}
