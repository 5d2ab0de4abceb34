// The host's side of the stand-in: commands become keys, clicks and frames, and the screen is printed as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Session
{
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
    static readonly string[] MapTags = { "Block", "Finish", "Boundary" };

    /// <summary>Opens the scene with this build index and lets it run for one second.</summary>
    public Session(int scene, TextWriter output)
    {
        Scenes.Register();
        Engine.Open(scene, output);
        Frames(60);
    }

    public void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click": On(name, Click); break;
            case "hover": On(name, go => Trigger(go)?.pointerEnter.Invoke()); break;
            case "scroll": Input.Scroll(float.Parse(name, Invariant)); Frames(1); break;
            case "wait": Frames((int)Math.Round(float.Parse(name, Invariant) * 60)); break;
            case "select": On(name, go => go.GetComponent<TMP_Dropdown>().value = int.Parse(words[2])); break;
            case "type": On(name, go => Type(go.GetComponent<TMP_InputField>(), words.Length > 2 ? words[2] : "")); break;
            default:
                if (!Enum.TryParse(words[0], out KeyCode key))
                {
                    Engine.output.WriteLine("unknown command: " + line);
                    return;
                }
                Input.HoldKey(key);
                Frames(1);
                Input.ReleaseKey(key);
                Frames(60);
                break;
        }
    }

    /// <summary>Runs frames, 60 a second whatever timeScale is, until the application quits.</summary>
    public void Frames(int count)
    {
        for (int i = 0; i < count && !Application.quitRequested; i++) Engine.RunFrame();
    }

    public GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    /// <summary>Acts on an object on the screen, then runs one frame; a scene that this loads runs for one second.</summary>
    void On(string name, Action<GameObject> act)
    {
        GameObject go = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        if (go == null) Engine.output.WriteLine("nothing named " + name + " on the screen");
        else act(go);
        Frames(1);
        if (go != null && !Engine.Objects.Contains(go)) Frames(60);
    }

    static EventTrigger Trigger(GameObject go)
    {
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        return trigger != null && trigger.enabled ? trigger : null;
    }

    static void Click(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        if (button != null && button.interactable) button.onClick.Invoke();
        go.GetComponent<IPointerClickHandler>()?.OnPointerClick(new PointerEventData());
        Trigger(go)?.pointerClick.Invoke();
    }

    /// <summary>Hands each character to the field's validator, which writes the text itself.</summary>
    static void Type(TMP_InputField field, string typed)
    {
        foreach (char ch in typed)
        {
            string text = field.text;
            int caret = field.caretPosition;
            if (field.inputValidator.Validate(ref text, ref caret, ch) == 0) continue;
            field.text = text;
            field.caretPosition = caret;
        }
    }

    public string Screen()
    {
        var screen = new StringBuilder("scene " + SceneManager.GetActiveScene().buildIndex + "\n");
        var live = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
        var tiles = live.Where(o => MapTags.Contains(o.tag)).ToList();
        if (tiles.Count > 0) Map(screen, tiles);
        foreach (GameObject go in live.Except(tiles))
        {
            if (tiles.Contains(go.transform.parent?.gameObject)) continue;
            string shown = Describe(go);
            if (shown.Length > 0) screen.Append(go.name).Append(shown).Append('\n');
        }
        return screen.ToString();
    }

    /// <summary>Rows are x (W is up), columns z (A is left); a cell is colour and height, * a goal, # a wall.</summary>
    static void Map(StringBuilder screen, List<GameObject> tiles)
    {
        var xs = tiles.Select(t => t.transform.position.x).Distinct().OrderBy(v => v).ToList();
        var zs = tiles.Select(t => t.transform.position.z).Distinct().OrderBy(v => v).ToList();
        screen.Append("x\\z  ").AppendJoin("", zs.Select(z => z.ToString("0.0", Invariant).PadRight(7))).Append('\n');
        foreach (float x in xs)
        {
            screen.Append(x.ToString("0.0", Invariant).PadRight(5));
            foreach (float z in zs)
            {
                GameObject t = tiles.FirstOrDefault(o => o.transform.position.x == x && o.transform.position.z == z);
                string cell = t == null ? "." : t.CompareTag("Boundary") ? "#"
                    : (t.CompareTag("Finish") ? "*" : Colour(t.GetComponent<Renderer>().material.color))
                      + t.transform.position.y.ToString("+0.0;-0.0;0.0", Invariant);
                screen.Append(cell.PadRight(7));
            }
            screen.Append('\n');
        }
    }

    static string Colour(Color c) =>
        c == Color.white ? "w" : c == Color.black ? "k" : c == Color.red ? "r" : c == Color.blue ? "b" : "?";

    static string Describe(GameObject go)
    {
        var parts = new List<string>();
        Vector3 p = go.transform.position, r = go.transform.eulerAngles;
        if (go.GetComponent<Rigidbody>() != null) parts.Add(string.Format(Invariant, "at ({0:0.0}, {1:0.0}, {2:0.0})", p.x, p.y, p.z));
        if (r != new Vector3(0, 0, 0)) parts.Add(string.Format(Invariant, "rotation ({0:0.0}, {1:0.0}, {2:0.0})", r.x, r.y, r.z));
        if (go.GetComponent<Renderer>() is Renderer renderer) parts.Add("colour " + Colour(renderer.material.color));
        if (go.transform is RectTransform rect) parts.Add(string.Format(Invariant, "size ({0:0}, {1:0.0})", rect.sizeDelta.x, rect.sizeDelta.y));
        if (go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text)
            parts.Add("text \"" + text.text.Replace("\n", "\\n") + "\"" + (text.enabled ? "" : " hidden"));
        if (go.GetComponent<Image>() is Image image) parts.Add("sprite " + image.sprite?.name + (image.enabled ? "" : " hidden"));
        if (go.GetComponent<Button>() is Button button) parts.Add(button.interactable ? "button" : "button disabled");
        if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) parts.Add("value " + dropdown.value);
        if (go.GetComponent<TMP_InputField>() is TMP_InputField field) parts.Add("input \"" + field.text + "\"");
        return parts.Count == 0 ? "" : ": " + string.Join(", ", parts);
    }
}
