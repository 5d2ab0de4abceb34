/*
 * Drives the start menu buttons. Start and Close show and hide the mode selection panel, the sound
 * button pauses or resumes background music and swaps its icon, and Quit ends the application. The
 * listeners are attached in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// 开始界面UI脚本
/// </summary>
public class MenuUI : MonoBehaviour
{
    public Button startButton;
    public Button quitButton;
    public Button soundButton;
    public Button closeButton;
    public AudioSource audioSource;
    public AudioClip selectSound;
    public AudioClip clickSound;
    public Image soundButtonImage; // 用于切换喇叭的图片
    public Sprite soundOnSprite; // 打开声音时的图片
    public Sprite soundOffSprite; // 关闭声音时的图片
    /// <summary>
    /// Starts true, so the first click on the sound button pauses the music and shows
    /// soundOffSprite.
    /// </summary>
    private bool isSoundOn = true; // 当前声音状态

    public AudioSource backgroundMusic; // 背景音乐的AudioSource组件
    
    public GameObject modeSelectPanel; // 关卡选择面板的引用
    void Start()
    {
        startButton.onClick.AddListener(ShowModeSelectPanel);
        soundButton.onClick.AddListener(ToggleSound);
        quitButton.onClick.AddListener(QuitGame);
        closeButton.onClick.AddListener(CloseModeSelectPanel);
    }

    /// <summary>
    /// Same effect as ShowModeSelectPanel, but public and not attached to a button in Start.
    /// </summary>
    public void ShowLevelPanel()
    {
        modeSelectPanel.SetActive(true);
    }

    void ToggleSound()
    {
        isSoundOn = !isSoundOn;

        if (isSoundOn)
        {
            backgroundMusic.Play();
            soundButtonImage.sprite = soundOnSprite;
        }
        else
        {
            backgroundMusic.Pause();
            soundButtonImage.sprite = soundOffSprite;
        }
    }

    public void PlaySelectSound()
    {
        // PlayOneShot leaves the source's clip untouched, so these sounds can overlap each other.
        audioSource.PlayOneShot(selectSound);
    }

    public void PlayClickSound()
    {
        audioSource.PlayOneShot(clickSound);
    }

    void Update()
    {


    }

    void CloseModeSelectPanel()
    {
        modeSelectPanel.SetActive(false);
    }

    void ShowModeSelectPanel()
    {
        modeSelectPanel.SetActive(true);
    }

    void QuitGame()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }


}
