/*
 * Stacks this object's children vertically and enlarges the child of the player whose turn is
 * starting, animating each size change. A game-state listener added in Start selects the current
 * player on InitPlayerTurn and clears the selection on GameOver. Each layout pass starts at offset
 * 0 and moves on by yOffset times each child's scale, so an enlarged child pushes the children
 * after it further along. At most one animation runs at a time. When the object is inactive or
 * being disabled, the final layout is applied at once.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class ScalingPlayerList : MonoBehaviour
{
    public float minSize = 1f;
    public float maxSize = 1.5f;
    public Vector2 childSize;
    public float yOffset;
    public float transitionTime = 0.3f;

    int selectionIndex;
    Coroutine coroutine;

    public void Start()
    {
        YatzyGame yg = FindObjectOfType<YatzyGame>();
        yg.AddGameStateListener(delegate(YatzyGame g)
        {
            if (g.gameState == YatzyGameState.InitPlayerTurn)
            {
                SetSelectedChild(g.currentPlayerTurn);
            }
            else if (g.gameState == YatzyGameState.GameOver)
            {
                // Index -1 matches no child, so every child returns to minSize.
                SetSelectedChild(-1);
            }
        });
    }

    public void InitGUIPosition()
    {
        // A transition time of 0 skips the animation loop, so all children are set to minSize and
        // stacked immediately.
        StartCoroutine(StartSelectChild(-1, 0));
    }

    void OnDisable()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        // The animation stopped above is finished instantly at the last requested selection, so
        // the layout is never left halfway.
        StartSelectChildInstant(selectionIndex);
    }

    public void SetSelectedChild(int index)
    {
        this.selectionIndex = index;
        // A coroutine cannot start on an inactive object, so the final layout is applied directly.
        if (!gameObject.activeInHierarchy)
        {
            StartSelectChildInstant(index);
            return;
        }
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(StartSelectChild(index, transitionTime));
    }

    private void StartSelectChildInstant(int index)
    {
        List<float> scales = new List<float>();
        List<float> targetScales = new List<float>();
        List<RectTransform> childs = new List<RectTransform>();
        for (int i = 0; i < this.transform.childCount; ++i)
        {
            RectTransform rt = this.transform.GetChild(i) as RectTransform;
            childs.Add(rt);
            scales.Add(rt.localScale.x);
            targetScales.Add(i == index ? maxSize : minSize);
        }

        float offsetY = 0;
        for (int i = 0; i < childs.Count; ++i)
        {
            childs[i].localScale = Vector3.one * targetScales[i];
            childs[i].localPosition = new Vector3(0, offsetY, 0);
            // For example, with yOffset 100 and child 0 selected at scale 1.5 among three
            // children, the positions are 0, 150 and 250.
            offsetY += yOffset * childs[i].localScale.y;
        }
    }

    IEnumerator StartSelectChild(int index, float transitionTime)
    {
        List<float> scales = new List<float>();
        List<float> targetScales = new List<float>();
        List<RectTransform> childs = new List<RectTransform>();
        for (int i = 0; i < this.transform.childCount; ++i)
        {
            RectTransform rt = this.transform.GetChild(i) as RectTransform;
            childs.Add(rt);
            // Starting scales are read from the children's current sizes, so an animation that
            // interrupts another continues from where it stopped.
            scales.Add(rt.localScale.x);
            targetScales.Add(i == index ? maxSize : minSize);
        }

        // Time starts at one frame's delta, so the first frame already shows some progress.
        float time = Time.deltaTime;
        while (time < transitionTime)
        {
            float offset = 0;
            float progress = time / transitionTime;
            for (int i = 0; i < childs.Count; ++i)
            {
                // SmoothStep eases the progress, so the scale changes slowly at the start and end
                // of the transition.
                childs[i].localScale = Vector3.one * Mathf.Lerp(scales[i], targetScales[i], Mathf.SmoothStep(0f, 1f, progress));
                childs[i].localPosition = new Vector3(0, offset, 0);
                offset += yOffset * childs[i].localScale.y;
            }

            yield return null;
            time += Time.deltaTime;
        }

        // After the loop, the exact target scales are set, because the last frame's progress can
        // stop short of 1.
        float offsetY = 0;
        for (int i = 0; i < childs.Count; ++i)
        {
            childs[i].localScale = Vector3.one * targetScales[i];
            childs[i].localPosition = new Vector3(0, offsetY, 0);
            offsetY += yOffset * childs[i].localScale.y;
        }

        yield return null;
    }
}
