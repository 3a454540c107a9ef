// The start: builds the Testlevel scene, runs it frame by frame from commands typed one line at a
// time, and prints what the screen shows after each line. The README lists the commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Each input line becomes either one message sent to a named live object or a mix of held, pressed
// and clicked input with a frame count. Host is then stepped that many frames and the state is
// printed. Step clears Host.clips, so the clips are collected after every frame to report every
// sound the line started.
Screen.width = 1024;
Screen.height = 768;
// Every frame is exactly 1/30 s, so Time.time after n frames is n/30. For example, a line "30"
// advances exactly one second.
Host.frameTime = 1 / 30f;
Host.Register("Testlevel", TestlevelScene.Build);
Host.Load("Testlevel");
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var clips = new List<PlayedClip>();
    float horizontal = 0;
    int frames = 1;
    // A send line needs exactly three words. The frame loop below still runs once after it, so
    // each message is followed by one stepped frame.
    if (words.Length == 3 && words[0] == "send")
    {
        var target = Host.Objects().FirstOrDefault(g => g.name == words[1]);
        if (target == null) Console.WriteLine("no live object named " + words[1]);
        else target.SendMessage(words[2], SendMessageOptions.RequireReceiver);
    }
    else
        for (int i = 0; i < words.Length; i++)
        {
            // Words are read left to right, so the last direction and the last number win: "right
            // 10 left" holds -1 for 10 frames. Key names match KeyCode case-sensitively, so "H"
            // presses a key and "h" is reported as unknown.
            if (words[i] == "right") horizontal = 1;
            else if (words[i] == "left") horizontal = -1;
            else if (words[i] == "click" && i + 2 < words.Length) Host.Click(float.Parse(words[++i]), float.Parse(words[++i]));
            else if (int.TryParse(words[i], out var n)) frames = n;
            else if (Enum.TryParse<KeyCode>(words[i], out var key) && key != KeyCode.None) Host.Press(key);
            else if (new[] { "Jump", "Start", "Fire1", "Fire2", "Fire3" }.Contains(words[i])) Host.Press(words[i]);
            else Console.WriteLine("unknown word: " + words[i]);
        }
    // The axis stays held for every frame of the line and is released after. Keys, buttons and
    // clicks reach only the first frame, because Step swaps them in and clears them at its end. A
    // count of 0 steps nothing but still prints.
    Host.Hold("Horizontal", horizontal);
    for (int f = 0; f < frames; f++)
    {
        Host.Step();
        clips.AddRange(Host.clips);
    }
    Host.Hold("Horizontal", 0);
    Print(clips);
}

static void Print(List<PlayedClip> clips)
{
    var camera = Camera.main;
    float cameraX = camera == null ? 0 : camera.transform.position.x;
    Console.WriteLine($"frame {Host.frame}  time {Time.time:F2}  camera x {cameraX:F2}");
    // Only objects within 20 units of the camera's x are listed, and only if they have one of the
    // component kinds below. A camera-only or bare object prints nothing.
    foreach (var g in Host.Objects().Where(g => Math.Abs(g.transform.position.x - cameraX) <= 20))
    {
        var parts = new List<string>();
        foreach (var c in g.GetComponents<Component>())
        {
            if (c is Renderer r)
            {
                var offset = r.material.GetTextureOffset("_MainTex");
                parts.Add($"{(r.enabled ? "shown" : "hidden")} {r.material.color}" + (offset.x != 0 || offset.y != 0 ? $" offset {offset}" : ""));
            }
            if (c is Light l) parts.Add($"light {l.intensity:F2}");
            if (c is Animator a)
                parts.Add("animator" + string.Concat(a.parameters.Select(p => $" {p.Key}={p.Value}")) + (a.inPlayback ? " playback" : ""));
            if (c is ParticleSystem ps) parts.Add("particles " + (ps.isPlaying ? "playing" : ps.isPaused ? "paused" : "stopped"));
            if (c is Collider col) parts.Add($"{(col.isTrigger ? "trigger" : "collider")} {(col.enabled ? "on" : "off")}");
        }
        var turned = g.transform.eulerAngles;
        if (parts.Count > 0 && turned != Vector3.zero) parts.Add($"rotation {turned}");
        if (parts.Count > 0) Console.WriteLine($"  {g.name} {g.transform.position}: {string.Join(", ", parts)}");
    }
    // Only the last frame's OnGUI calls are shown. Line breaks in text become " | " so that each
    // call stays on one output line.
    foreach (var d in Host.drawn)
        Console.WriteLine($"  gui {d.kind} {d.rect}" + (string.IsNullOrEmpty(d.text) ? "" : $" \"{d.text.Replace("\n", " | ")}\"") + (d.texture == null ? "" : $" [{d.texture}]"));
    foreach (var c in clips)
        Console.WriteLine($"  clip {c.clip.name} on {c.source.gameObject.name}" + (c.muted ? " (muted)" : ""));
}
