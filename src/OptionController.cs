/*
 * Handles the in-level option buttons. They step to the previous or next scene by build index
 * between previousCheckSceneIndex and nextCheckSceneIndex, pause or resume background music, and
 * mute sound effects. At either bound the matching button is switched off for good, shown with its
 * disabled sprite, and the error sound plays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using TMPro;

public class OptionController : MonoBehaviour
{
    public Button previousLevelButton;
    public Button nextLevelButton;

    /// <summary>
    /// With the defaults, going back from index 1 or forward from index 3 is refused; the test is
    /// equality only.
    /// </summary>
    public int previousCheckSceneIndex = 1;
    public int nextCheckSceneIndex = 3;

    public AudioClip ErrorSound;

    public Button backgroundMusicToggle;
    public Button soundEffectToggle;
    public GameObject backgroundMusicObject;
    public GameObject soundEffectObject;
    private AudioSource backgroundMusic;
    private AudioSource soundEffect;


    public Sprite previousdisabledSprite;
    public Sprite nextdisabledSprite;

    // Start is called before the first frame update
    void Start()
    {
        backgroundMusic = backgroundMusicObject.GetComponent<AudioSource>();
        soundEffect = soundEffectObject.GetComponent<AudioSource>();

        previousLevelButton.onClick.AddListener(PreviousLevel);
        nextLevelButton.onClick.AddListener(NextLevel);
        backgroundMusicToggle.onClick.AddListener(ToggleBackgroundMusic);
        soundEffectToggle.onClick.AddListener(ToggleSoundEffect);

        // Replaces any sprites set in the Inspector with the disabled sprites from each button's
        // own SpriteState.
        previousdisabledSprite = previousLevelButton.spriteState.disabledSprite;
        nextdisabledSprite = nextLevelButton.spriteState.disabledSprite;
    }

    void PreviousLevel()
    {
        int currentLevel = SceneManager.GetActiveScene().buildIndex;
        if (currentLevel != previousCheckSceneIndex)
        {
            // Example: in scene 2 this loads scene 1.
            SceneManager.LoadScene(currentLevel - 1);
        }
        else
        {
            // Turning off both the button and its EventTrigger leaves it inert for the rest of
            // this scene.
            previousLevelButton.interactable = false;
            previousLevelButton.image.sprite = previousdisabledSprite;
            soundEffect.PlayOneShot(ErrorSound);
            previousLevelButton.GetComponent<EventTrigger>().enabled = false;
        }
    }

    void NextLevel()
    {
        int currentLevel = SceneManager.GetActiveScene().buildIndex;
        if (currentLevel != nextCheckSceneIndex)
        {
            SceneManager.LoadScene(currentLevel + 1);
        }
        else
        {
            nextLevelButton.interactable = false;
            nextLevelButton.image.sprite = nextdisabledSprite;
            soundEffect.PlayOneShot(ErrorSound);
            nextLevelButton.GetComponent<EventTrigger>().enabled = false;
        }
    }

    void ToggleBackgroundMusic()
    {
        if (backgroundMusic.isPlaying)
        {
            backgroundMusic.Pause();
        }
        else
        {
            backgroundMusic.Play();
        }
    }

    void ToggleSoundEffect()
    {
        // ErrorSound plays through this same source, so muting here silences it too.
        soundEffect.mute = !soundEffect.mute;
    }


    // Update is called once per frame
    void Update()
    {
    }
}
