// Builds the game's scenes in code, wiring the real scripts of src/ the way their fields expect.
// Art and sounds are named blank placeholders.
using System;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static readonly Vector3 StartA = new Vector3(2.5f, 0f, -2.5f);
    public static readonly Vector3 StartB = new Vector3(1.5f, 0f, 1.5f);

    /// <summary>
    /// The board shared by the six levels: rows are x 0.5 to 3.5, columns z -3.5 to 3.5. A number is a
    /// tile's height, G a goal at that height, # a wall and . nothing.
    /// </summary>
    static readonly string[] Board =
    {
        ".  G-1  0.5  -1    0.5  -0.5  #     .",
        ".  -1   -1   -1    0.5  -1    -1.5  G-0.5",
        "#  -1   -0.5 -1    0.5  -0.5  -1.5  -1.5",
        ".  -1   -1   -0.5  0.5  0     -1.5  .",
    };

    public static void Register()
    {
        SceneManager.Register(0, Menu);
        for (int level = 1; level <= 6; level++)
        {
            int index = level;
            SceneManager.Register(index, () => Level(index));
        }
        SceneManager.Register(7, Samples);
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name, parent?.transform);
        go.SetActive(active);
        return go;
    }

    static Image Picture(GameObject go, string sprite)
    {
        Image image = go.AddComponent<Image>();
        image.sprite = new Sprite(sprite);
        return image;
    }

    static TextMeshProUGUI Text(string name, GameObject parent = null, string text = "") =>
        Text(Make(name, parent), text);

    static TextMeshProUGUI Text(GameObject go, string text)
    {
        TextMeshProUGUI label = go.AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    /// <summary>A button with its image; with sounds, an EventTrigger plays them on hover and click.</summary>
    static Button MakeButton(string name, GameObject parent, Action select = null, Action click = null)
    {
        GameObject go = Make(name, parent);
        Picture(go, name);
        Button button = go.AddComponent<Button>();
        if (select != null)
        {
            EventTrigger trigger = go.AddComponent<EventTrigger>();
            trigger.pointerEnter.AddListener(select);
            trigger.pointerClick.AddListener(click);
        }
        return button;
    }

    static AudioSource Source(string name, string clip = null)
    {
        AudioSource source = Make(name).AddComponent<AudioSource>();
        if (clip != null) source.clip = new AudioClip(clip);
        return source;
    }

    /// <summary>Sets a field by name, as the editor's inspector does for private serialized fields too.</summary>
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase)
            .SetValue(script, value);

    static void Menu()
    {
        AudioSource music = Source("Music", "menu music");
        music.Play();
        MenuUI menu = Make("Menu").AddComponent<MenuUI>();
        menu.audioSource = Source("UISound");
        menu.selectSound = new AudioClip("select");
        menu.clickSound = new AudioClip("click");
        menu.backgroundMusic = music;
        menu.soundOnSprite = new Sprite("speaker on");
        menu.soundOffSprite = new Sprite("speaker off");
        Action select = menu.PlaySelectSound, click = menu.PlayClickSound;
        menu.startButton = MakeButton("Start", null, select, click);
        menu.soundButton = MakeButton("Sound", null, select, click);
        menu.soundButtonImage = menu.soundButton.image;
        menu.soundButtonImage.sprite = menu.soundOnSprite;
        menu.quitButton = MakeButton("Quit", null, select, click);
        GameObject panel = Make("LevelPanel", null, false);
        menu.modeSelectPanel = panel;
        menu.closeButton = MakeButton("Close", panel, select, click);
        SceneChange levels = panel.AddComponent<SceneChange>();
        levels.coopLevel1Button = MakeButton("Coop1", panel, select, click);
        levels.coopLevel2Button = MakeButton("Coop2", panel, select, click);
        levels.coopLevel3Button = MakeButton("Coop3", panel, select, click);
        levels.versusLevel1Button = MakeButton("Versus1", panel, select, click);
        levels.versusLevel2Button = MakeButton("Versus2", panel, select, click);
        levels.versusLevel3Button = MakeButton("Versus3", panel, select, click);
        GameObject dot = Make("Dot");
        CustomButton dotButton = dot.AddComponent<CustomButton>();
        dotButton.normalSprite = Picture(dot, "dot").sprite;
        dotButton.selectedSprite = new Sprite("dot selected");
    }

    static void Level(int index)
    {
        bool versus = index >= 4;
        BuildBoard();
        AudioSource music = Source("Music", "level music");
        music.Play();
        AudioSource uiSound = Source("UISound");
        GameObject a = Player("Squid", StartA, versus ? typeof(CompPlayAController) : typeof(PlayerControllerA));
        GameObject b = Player("LittleGhost_LP", StartB, versus ? typeof(CompPCB) : typeof(PlayerControl));

        UIController ui = Make("UI").AddComponent<UIController>();
        Action select = ui.PlaySelectSound, click = ui.PlayClickSound;
        GameObject timer = Make("Timer");
        UIWinning winning = timer.AddComponent<UIWinning>();
        winning.timerDisplay = Text(timer, "");

        GameObject finalPanel = Make("FinalPanel", null, false);
        ui.retryButton1 = MakeButton("Retry2", finalPanel, select, click);
        ui.homeButton1 = MakeButton("Home2", finalPanel, select, click);
        ui.nextLevelButton = MakeButton("Next", finalPanel, select, click);

        GameObject endPanel = Make("EndPanel", null, false);
        PanelAnimation animation = endPanel.AddComponent<PanelAnimation>();
        animation.panel = Make("Panel", endPanel).AddComponent<RectTransform>();
        animation.panel.sizeDelta = new Vector2(400, 0);
        Picture(animation.panel.gameObject, "end panel");
        animation.targetHeight = 300;
        animation.duration = 1;
        animation.FinalPanel = finalPanel;
        animation.Final = timer;

        GameObject controller = Make("GameController");
        Component game = controller.AddComponent(versus ? typeof(CompGC) : typeof(GameController));
        Set(game, "PlayA", a);
        Set(game, "PlayB", b);
        Set(game, "EndPanel", endPanel);
        if (game is CompGC compGC)
        {
            compGC.FinalPanel = finalPanel;
            compGC.WinPlayer = Text("WinText", endPanel);
        }

        ui.musicObject = music.gameObject;
        ui.audioSource = uiSound;
        ui.selectSound = new AudioClip("select");
        ui.clickSound = new AudioClip("click");
        ui.ErrorSound = new AudioClip("error");
        ui.previousdisabledSprite = new Sprite("previous disabled");
        ui.nextdisabledSprite = new Sprite("next disabled");
        ui.previousCheckSceneIndex = versus ? 4 : 1;
        ui.nextCheckSceneIndex = versus ? 6 : 3;
        ui.optionButton = MakeButton("Option", null, select, click);
        ui.stopButton = MakeButton("Stop", null, select, click);
        ui.stopButton.onClick.AddListener(winning.StopButtonClicked);
        ui.continueButton = MakeButton("Continue", null, select, click);
        ui.continueButton.onClick.AddListener(winning.ContinueButtonClicked);
        ui.backButton = MakeButton("Back", null, select, click);
        ui.retryButton = MakeButton("Retry", null, select, click);
        ui.homeButton = MakeButton("Home", null, select, click);
        ui.pauseText = Text("PauseText", null, "Paused");

        GameObject optionPanel = Make("OptionPanel");
        ui.optionPanel = optionPanel;
        OptionController options = optionPanel.AddComponent<OptionController>();
        options.previousCheckSceneIndex = ui.previousCheckSceneIndex;
        options.nextCheckSceneIndex = ui.nextCheckSceneIndex;
        options.ErrorSound = ui.ErrorSound;
        options.backgroundMusicObject = music.gameObject;
        options.soundEffectObject = uiSound.gameObject;
        options.previousLevelButton = MakeButton("PreviousLevel", optionPanel, select, click);
        options.previousLevelButton.spriteState = new SpriteState { disabledSprite = ui.previousdisabledSprite };
        options.nextLevelButton = MakeButton("NextLevel", optionPanel, select, click);
        options.nextLevelButton.spriteState = new SpriteState { disabledSprite = ui.nextdisabledSprite };
        options.backgroundMusicToggle = MakeButton("MusicToggle", optionPanel, select, click);
        options.soundEffectToggle = MakeButton("EffectToggle", optionPanel, select, click);

        HitingUI hint = Make("Hint").AddComponent<HitingUI>();
        hint.imageExplanation = Make("Explanation");
        Picture(hint.imageExplanation, "explanation");
        hint.GotitButton = MakeButton("GotIt", null, select, click);

        Make("CameraRig").AddComponent<RotateOnScroll>();
    }

    static void BuildBoard()
    {
        for (int row = 0; row < Board.Length; row++)
        {
            string[] cells = Board[row].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            for (int column = 0; column < cells.Length; column++)
            {
                string cell = cells[column];
                if (cell == ".") continue;
                float x = row + 0.5f, z = column - 3.5f;
                string at = string.Format(CultureInfo.InvariantCulture, "({0},{1})", x, z);
                if (cell == "#")
                {
                    GameObject wall = Make("Wall" + at);
                    wall.tag = "Boundary";
                    wall.transform.position = new Vector3(x, 0f, z);
                    wall.AddComponent<Collider>();
                    continue;
                }
                bool goal = cell.StartsWith("G");
                GameObject tile = Make((goal ? "Goal" : "Tile") + at);
                tile.tag = goal ? "Finish" : "Block";
                tile.transform.position = new Vector3(x, float.Parse(cell.TrimStart('G'), CultureInfo.InvariantCulture), z);
                tile.AddComponent<Renderer>();
                tile.AddComponent<Collider>();
                if (goal) continue;
                tile.AddComponent<Block>();
                Make("Face", tile).AddComponent<Renderer>();
            }
        }
    }

    /// <summary>A player: a body narrower than a tile, so that it touches only what it stands on.</summary>
    static GameObject Player(string name, Vector3 start, Type controller)
    {
        GameObject player = Make(name);
        player.tag = "Player";
        player.transform.position = start;
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>().size = new Vector3(0.8f, 1f, 0.8f);
        player.AddComponent<AudioSource>();
        Component script = player.AddComponent(controller);
        Set(script, "targetPos", start);
        foreach (string clip in new[] { "walkSound", "warnningSound", "JumpSound", "winSound" })
            Set(script, clip, new AudioClip(name + " " + clip.Replace("Sound", "").ToLowerInvariant()));
        Set(script, "imageError", Picture(Make(name + " Warning"), "warning"));
        Set(script, script is PlayerControl ? "positonText" : "positionText", Text(name + " Position"));
        return player;
    }

    static void Samples()
    {
        DropdownSample sample = Make("DropdownSample").AddComponent<DropdownSample>();
        Set(sample, "text", Text("Result"));
        TMP_Dropdown plain = Make("Dropdown").AddComponent<TMP_Dropdown>();
        TMP_Dropdown withPlaceholder = Make("PlaceholderDropdown").AddComponent<TMP_Dropdown>();
        withPlaceholder.value = -1;
        Set(sample, "dropdownWithoutPlaceholder", plain);
        Set(sample, "dropdownWithPlaceholder", withPlaceholder);
        MakeButton("Submit", null).onClick.AddListener(sample.OnButtonClick);
        Make("DigitInput").AddComponent<TMP_InputField>().inputValidator = new TMP_DigitValidator();
        Make("PhoneInput").AddComponent<TMP_InputField>().inputValidator = new TMP_PhoneNumberValidator();
    }
}
