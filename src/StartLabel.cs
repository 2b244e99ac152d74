/*
 * Keeps a start label just to the right of a player name's right edge plus padding, re-aligning it
 * every frame while autoAlign is set. Awake hides it, and Show and Hide toggle it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartLabel : MonoBehaviour {
    public Text playername;
    public GameObject startLabelGo;
    public float padding = 20;
    public bool autoAlign = true;
    private Vector3[] ws;

    public void Awake () {
        ws = new Vector3[4];
        startLabelGo.SetActive(false);
    }


    public void Show() {
        startLabelGo.SetActive(true);
        if (autoAlign) {
            RepositionText();
        }
    }

    void RepositionText () {
        if (!startLabelGo.activeInHierarchy) {
            return;
        }

        RectTransform labelRect = startLabelGo.GetComponent<RectTransform>();
        Vector3 labelPos = labelRect.position;

        RectTransform playerNameRect = playername.GetComponent<RectTransform>();
        playerNameRect.GetWorldCorners(ws);
        // If all the corners share one x, the name's layout has not been built yet, so it is
        // rebuilt at once before measuring.
        bool needRebuild = ws[2].x == ws[1].x && ws[2].x == ws[0].x;
        if (needRebuild) {
            LayoutRebuilder.ForceRebuildLayoutImmediate(playerNameRect);
            playerNameRect.GetWorldCorners(ws);
        }

        // ws[2] is the top-right corner, so the label sits padding units to the right of the name.
        labelPos.x = ws[2].x + padding;
        labelRect.position = labelPos;
    }

    void Update () {
        if (autoAlign) {
            RepositionText();
        }
    }

    public void Hide () {
        startLabelGo.SetActive(false);
    }
}
