/*
 * Counts seconds in a coroutine and shows them as mm:ss. The stop and continue handlers set
 * isPaused, and while it is set the loop yields each frame without counting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class UIWinning : MonoBehaviour
{
    public int timer; // 当前计时的秒数
    public TextMeshProUGUI timerDisplay; // 显示计时的 UI 文本元素
    public bool isPaused;

    void Start()
    {
        StartCoroutine(TimerCount());
    }
    public void StopButtonClicked()
    {
        isPaused = true;
    }

    public void ContinueButtonClicked()
    {
        isPaused = false;
    }

    IEnumerator TimerCount()
    {
        while (true)
        {
            if (!isPaused)
            {
                // E.g. timer 75 shows 01:15; the value is shown before the one-second wait and
                // incremented after it.
                int minutes = timer / 60;
                int remainingSeconds = timer % 60;
                timerDisplay.text = string.Format("{0:00}:{1:00}", minutes, remainingSeconds);
                yield return new WaitForSeconds(1.0f);
                timer++;
            }
            else
            {
                yield return null;
            }
        }
    }


}
