/*
 * Hides the explanation image when the Got it button is clicked; the listener is attached in
 * Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class HitingUI : MonoBehaviour
{
    public Button GotitButton;

    public GameObject imageExplanation;
    void Start()
    {
        GotitButton.onClick.AddListener(() => { imageExplanation.SetActive(false); });
    }

    void Update()
    {

    }
}
