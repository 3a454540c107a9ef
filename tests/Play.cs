using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the Testlevel scene that the start builds and plays it through the engine stand-in's host
/// calls. Each test starts from the game's first static state and its own saved-preferences file.
/// </summary>
public class Play : IDisposable
{
    protected readonly List<PlayedClip> played = new List<PlayedClip>();

    public Play()
    {
        GameParameters.diffculty = 3;
        GameParameters.dead = false;
        GameParameters.Record = 0;
        GameParameters.inMenu = true;
        GameParameters.start = false;
        GameParameters.showbutton = false;
        GameParameters.speed = 4;
        GameParameters.pause = false;
        GameParameters.muted = false;
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Host.Register("Testlevel", TestlevelScene.Build);
        Host.Load("Testlevel");
    }

    public void Dispose() { File.Delete(PlayerPrefs.path); }

    protected void Step(int frames = 1, float horizontal = 0)
    {
        Host.Hold("Horizontal", horizontal);
        for (int i = 0; i < frames; i++)
        {
            Host.Step();
            played.AddRange(Host.clips);
        }
        Host.Hold("Horizontal", 0);
    }

    protected void Press(string button, float horizontal = 0)
    {
        Host.Press(button);
        Step(1, horizontal);
    }

    protected void Press(KeyCode key)
    {
        Host.Press(key);
        Step();
    }

    protected void Click(float x, float y)
    {
        Host.Click(x, y);
        Step();
    }

    /// <summary>Steps until done holds, failing after the given number of frames.</summary>
    protected void Until(Func<bool> done, int frames, float horizontal = 0)
    {
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < frames, "not reached in " + frames + " frames");
            Step(1, horizontal);
        }
    }

    /// <summary>Runs along with the camera, as a player would, jumping whenever something stops the player.</summary>
    protected void KeepUp(Func<bool> done, int frames)
    {
        float last = float.NaN;
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < frames, "not reached in " + frames + " frames");
            Assert.False(GameParameters.dead);
            float x = Player.position.x;
            bool behind = x < CameraX + 5;
            if (behind && x - last < 0.01f) Host.Press("Jump");
            last = behind ? x : float.NaN;
            Step(1, behind ? 1 : 0);
        }
    }

    protected void StartRun()
    {
        Step();
        Press("Start");
        Press("Jump");
    }

    /// <summary>Runs right past x, then stands until the view catches up, and returns the record.</summary>
    protected float RecordPast(float x)
    {
        StartRun();
        Until(() => Player.position.x > x, 100, 1);
        Until(() => GameParameters.dead, 300);
        return GameParameters.Record;
    }

    /// <summary>Sets the level designer's flags for the pieces: index 0 is the door piece, 1 the plain piece.</summary>
    protected static void Pieces(params bool[] parts)
    {
        Find("Level parts").GetComponent<AllowedLevelparts>().parts = parts;
    }

    protected static GameObject Find(string name) { return Host.Objects().FirstOrDefault(g => g.name == name); }
    protected static Transform Player { get { return GameObject.FindGameObjectWithTag("Player").transform; } }
    protected static float CameraX { get { return Camera.main.transform.position.x; } }
    protected static bool Drawn(string texture) { return Host.drawn.Any(d => d.texture == texture); }
    protected static bool Drawn(Func<string, bool> text) { return Host.drawn.Any(d => d.text != null && text(d.text)); }
    protected static Combination[] Combinations { get { return UnityEngine.Object.FindObjectsOfType<Combination>(); } }
    protected static KeyCode Note(int code) { return code == 1 ? KeyCode.H : code == 2 ? KeyCode.J : KeyCode.K; }

    protected Combination ReadyDoor()
    {
        Until(() => Combinations.Any(c => !c.enemy && c.combination != null), 60);
        return Combinations.Single(c => !c.enemy);
    }

    protected Combination ReadyEnemy()
    {
        Until(() => Combinations.Any(c => c.realEnemy != null), 60);
        return Combinations.Single(c => c.enemy);
    }
}
