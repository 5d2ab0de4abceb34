/*
 * Runs a level's UI. Start wires the buttons, hides the option panel, continue button and pause
 * text, and unfreezes time. Stop and continue share TogglePause, which flips isPaused, freezes or
 * restores Time.timeScale, pauses or plays the music, and shows whichever of the two buttons
 * undoes the current state. The home, back, retry and next-level buttons load scenes by build
 * index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using TMPro;

public class UIController : MonoBehaviour
{


    public Button optionButton;
    public Button continueButton;
    public Button stopButton;
    public Button backButton;
    public Button retryButton;
    public Button retryButton1;
    public Button nextLevelButton;
    public int previousCheckSceneIndex = 1;
    public int nextCheckSceneIndex = 3;
    public Button homeButton;
    public Button homeButton1;
    public GameObject optionPanel;
    public TextMeshProUGUI pauseText;

    private bool isPaused;
    public GameObject musicObject;//用于获取音乐组件
    private AudioSource backgroundMusic;

    public AudioSource audioSource; // 音频源组件
    public AudioClip selectSound; // 按钮选择音效
    public AudioClip clickSound; // 按钮按下音效
    public AudioClip ErrorSound; // 无法进入界面音效
    private AudioSource soundEffect;

    public Sprite previousdisabledSprite;
    public Sprite nextdisabledSprite;
    void Start()
    {
        backgroundMusic = musicObject.GetComponent<AudioSource>();
        // The level starts unpaused, also when it was left or reloaded while paused.
        Time.timeScale = 1f;
        soundEffect = audioSource;

        optionButton.onClick.AddListener(ToggleOptionPanel);
        continueButton.onClick.AddListener(TogglePause);
        stopButton.onClick.AddListener(TogglePause);
        homeButton.onClick.AddListener(BackToScene0);
        homeButton1.onClick.AddListener(BackToScene0);
        backButton.onClick.AddListener(BackToBefore);
        nextLevelButton.onClick.AddListener(NextLevel);
        // Read once here, so both retry buttons reload the scene that was active when this level
        // started.
        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;

        retryButton.onClick.AddListener(() => SceneManager.LoadScene(currentSceneIndex));
        retryButton1.onClick.AddListener(() => SceneManager.LoadScene(currentSceneIndex));

        optionPanel.SetActive(false);
        continueButton.gameObject.SetActive(false);
        pauseText.enabled = false;
   
    }
    void NextLevel()
    {
        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
        // Loads the next build index unless this is the last checked level. With
        // nextCheckSceneIndex 3, scene 2 loads scene 3. In scene 3 the button is disabled, its
        // sprite swapped, the error sound played and its EventTrigger turned off.
        if (currentSceneIndex != nextCheckSceneIndex)
        {
            SceneManager.LoadScene(currentSceneIndex + 1);
        }
        else
        {
            nextLevelButton.interactable = false;
            //更换图片
            nextLevelButton.image.sprite = nextdisabledSprite;
            //添加提示音效
            soundEffect.PlayOneShot(ErrorSound);
            //禁用EventTrigger
            nextLevelButton.GetComponent<EventTrigger>().enabled = false;
        }
    }

    public void PlaySelectSound()
    {
        // PlayOneShot lets repeated select or click sounds overlap instead of restarting the clip.
        audioSource.PlayOneShot(selectSound);
    }

    public void PlayClickSound()
    {
        audioSource.PlayOneShot(clickSound);
    }
    void BackToScene0()
    {
        SceneManager.LoadScene(0);
    }

    void BackToBefore()
    {
        // SceneManager.LoadScene finishes in a later frame, so subscribing right after the call
        // still catches the load. OnSceneLoaded then opens the level panel on the menu's MenuUI
        // and unsubscribes, so it runs once.
        SceneManager.LoadScene(0);

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == 0)
        {
            MenuUI menuUI = FindObjectOfType<MenuUI>();
            if (menuUI != null)
            {
                menuUI.ShowLevelPanel();
            }

            // Removed only once scene 0 has loaded; loading any other scene leaves the handler
            // subscribed.
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }
    void ToggleOptionPanel()
    {
        optionPanel.SetActive(!optionPanel.activeSelf);
    }

    void TogglePause()
    {
        isPaused = !isPaused;
        if (isPaused)
        {
            // A timeScale of 0 halts scaled time, so physics, Invoke and WaitForSeconds stop until
            // play resumes.
            Time.timeScale = 0f;
            backgroundMusic.Pause();
            continueButton.gameObject.SetActive(true);
            pauseText.enabled = true;
            stopButton.gameObject.SetActive(false);
        }
        else
        {
            Time.timeScale = 1f;
            backgroundMusic.Play();
            stopButton.gameObject.SetActive(true);
            continueButton.gameObject.SetActive(false);
            pauseText.enabled = false;
        }
    }
}
