/*
 * Eases a panel's height to targetHeight as soon as the panel is active, then hides it. After 0.2
 * s it shows FinalPanel and sets isPaused on the UIWinning component of Final.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class PanelAnimation : MonoBehaviour
{
    public RectTransform panel; // 要匀速下降的面板
    public float targetHeight; // 目标高度
    public float duration; // 动画持续时间
    public bool isAnimating;
    public GameObject FinalPanel;
    public GameObject Final;

    private void Start()
    {
    }

    public IEnumerator AnimatePanel()
    {
        // Set at once, so that Update starts only one animation.
        isAnimating = true;
        float startTime = Time.time;
        float startHeight = panel.rect.height;

        while (Time.time < startTime + duration)
        {
            // Example: with duration 2, one second in gives t = 0.5, and SmoothStep gives the
            // midpoint height.
            float t = (Time.time - startTime) / duration;
            float newHeight = Mathf.SmoothStep(startHeight, targetHeight, t);
            panel.sizeDelta = new Vector2(panel.sizeDelta.x, newHeight);
            yield return null;
        }

        // Snaps to the exact target, since the last frame's t stays below 1; with duration 0 the
        // loop is skipped and this is the only resize.
        panel.sizeDelta = new Vector2(panel.sizeDelta.x, targetHeight);
        panel.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.2f);
        FinalPanel.SetActive(true);
        Final.GetComponent<UIWinning>().isPaused = true;
    }

    void Update()
    {
        if (panel.gameObject.activeSelf && !isAnimating)
        {
            StartCoroutine(AnimatePanel());
        }
    }
}
