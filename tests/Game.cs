// Test helper: a scene opened through the example's own session, with what it printed.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game
{
    readonly StringWriter said = new StringWriter();
    public readonly Session Session;

    public Game(int scene)
    {
        Session = new Session(scene, said);
        Said();
    }

    public Game Do(params string[] commands)
    {
        foreach (string command in commands) Session.Run(command);
        return this;
    }

    /// <summary>Holds a key for one frame, then runs the given number of frames.</summary>
    public void Press(KeyCode key, int frames)
    {
        Input.HoldKey(key);
        Session.Frames(1);
        Input.ReleaseKey(key);
        Session.Frames(frames);
    }

    /// <summary>Holds two keys together for one frame, then runs the given number of frames.</summary>
    public void Press(KeyCode first, KeyCode second, int frames)
    {
        Input.HoldKey(first);
        Press(second, 0);
        Input.ReleaseKey(first);
        Session.Frames(frames);
    }

    /// <summary>The sound and log lines printed since the scene opened or the last call.</summary>
    public string Said()
    {
        string text = said.ToString();
        said.GetStringBuilder().Clear();
        return text;
    }

    public GameObject Find(string name) => Session.Find(name);

    /// <summary>The screen line of an object, or null when the screen does not show it.</summary>
    public string Line(string name) => Session.Screen().Split('\n').FirstOrDefault(l => l.StartsWith(name + ":"));

    public GameObject Tile(float x, float z) =>
        Engine.Objects.First(o => o.CompareTag("Block") && o.transform.position.x == x && o.transform.position.z == z);

    public float Height(float x, float z) => Tile(x, z).transform.position.y;

    public Color Colour(float x, float z) => Tile(x, z).GetComponent<Renderer>().material.color;

    public int Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
}
