using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game, played through the Testlevel scene.</summary>
public class JobTests : Play
{
    [Fact]
    public void TitleMenuMutesShowsCreditsAndStarts()
    {
        // A frame is stepped first so that the title menu draws its buttons before Drawn checks
        // them.
        Step();
        Assert.True(Drawn("Titlescreen/Titlescreen") && Drawn("Start") && Drawn("Mute"));
        // The same point toggles mute on and then off, and each time the flag and the camera rig's
        // audio source must agree.
        Click(175, 643);
        Assert.True(GameParameters.muted && Find("Camera rig").GetComponent<AudioSource>().mute);
        Step();
        Assert.True(Drawn("Unmute"));
        Click(175, 643);
        Assert.False(GameParameters.muted || Find("Camera rig").GetComponent<AudioSource>().mute);
        // A second point toggles the credits screen, and a click near the centre then starts the
        // game, so the title texture is no longer drawn.
        Click(325, 643);
        Assert.True(Drawn("Titlescreen/Credits"));
        Click(325, 643);
        Assert.False(Drawn("Titlescreen/Credits"));
        Click(512, 384);
        Step();
        Assert.False(Drawn("Titlescreen/Titlescreen"));
    }

    [Fact]
    public void StartShowsThePromptAndJumpBeginsTheRun()
    {
        Step();
        Press("Start");
        // Before Jump the prompt shows and the camera stays at 0; after Jump the prompt goes, the
        // camera has moved and the score screen is drawn.
        Step(10);
        Assert.True(Drawn("Interface/PressA"));
        Assert.Equal(0, CameraX);
        Press("Jump");
        Step(10);
        Assert.False(Drawn("Interface/PressA"));
        Assert.True(CameraX > 0);
        Assert.True(Drawn("Interface/Highscore Screen"));
    }

    [Fact]
    public void PiecesComeEveryThirtyUnitsWithAnEnemyAndTheGameSpeedsUp()
    {
        // Only the plain piece, index 1, is allowed, and each one must bring an enemy with it.
        Pieces(false, true);
        StartRun();
        Step();
        Assert.Equal(4, GameParameters.diffculty);
        var pieces = new List<GameObject>();
        var enemies = new List<GameObject>();
        // Runs with the camera for up to 2500 frames until speed passes 4, jumping when blocked,
        // and checks each new piece and enemy once as it appears.
        KeepUp(() =>
        {
            foreach (var piece in Host.Objects().Where(g => g.name == "Plain piece(Clone)").Except(pieces).ToList())
            {
                // A new piece must appear at the camera's floored x plus 28: a camera at 61.7
                // gives a piece at 89.
                Assert.Equal(Mathf.Floor(CameraX) + 28, piece.transform.position.x);
                pieces.Add(piece);
            }
            foreach (var enemy in Host.Objects().Where(g => g.name == "Enemy(Clone)").Except(enemies).ToList())
            {
                Assert.Equal(Find("EnemySpawner").transform.position, enemy.transform.position);
                enemies.Add(enemy);
            }
            // At most three plain pieces may exist at once, so old pieces must go as new ones
            // come.
            Assert.InRange(Host.Objects().Count(g => g.name == "Plain piece(Clone)"), 0, 3);
            return GameParameters.speed > 4;
        }, 2500);
        Assert.Equal(5, GameParameters.diffculty);
        Assert.True(pieces.Count >= 8);
        Assert.Equal(pieces.Count, enemies.Count);
        // Zipping the list shifted by one with the list pairs each piece with the one before it,
        // so consecutive spawns must be 29 to 31 units apart.
        Assert.All(pieces.Skip(1).Zip(pieces), p => Assert.InRange(p.First.transform.position.x - p.Second.transform.position.x, 29, 31));
    }

    [Fact]
    public void MusicGoesFromMenuToBackgroundOneToLoopingBackgroundTwo()
    {
        Step(100);
        Press("Start");
        Step(150);
        var music = played.Where(p => p.source.gameObject.name == "Camera rig").Select(p => p.clip.name).ToList();
        // Repeats of the same clip in a row are collapsed, so the camera rig must play menu, then
        // background1, then background2, with nothing else in between.
        Assert.Equal(new[] { "menu", "background1", "background2" }, music.Where((m, i) => i == 0 || music[i - 1] != m));
        var source = Find("Camera rig").GetComponent<AudioSource>();
        Assert.True(source.loop && source.isPlaying && source.clip.name == "background2");
    }

    [Fact]
    public void PlayerRunsJumpsLandsAndPushesTheCrate()
    {
        StartRun();
        var body = Find("Body").GetComponent<Animator>();
        // Ten frames with horizontal held at 1 run the player right, and the body animator's speed
        // parameter must read 1.
        Step(10, 1);
        Assert.True(Player.position.x > 1);
        Assert.Equal(1, body.GetInteger("speed"));
        Press("Jump");
        // The jump is checked on the frame of the press: the player is above the resting height of
        // -0.5, and the player's source plays a Jump clip.
        Assert.True(Player.position.y > -0.5f && body.GetBool("jump"));
        Assert.Contains(played, p => p.source.gameObject.name == "Player" && p.clip.name.StartsWith("Jump"));
        // Landing shows as the jump parameter clearing, and the player must be back at -0.5.
        Until(() => !body.GetBool("jump"), 60);
        Assert.Equal(-0.5f, Player.position.y, 3);
        var crate = Find("Crate").transform;
        // Running right until the crate leaves x 5 means the player pushed it, and the crate must
        // then sit 2 units ahead of the player.
        Until(() => crate.position.x != 5, 60, 1);
        Assert.Equal(Player.position.x + 2, crate.position.x, 3);
    }

    [Fact]
    public void SingingPlaysTheNotesParticlesClipAndMouths()
    {
        StartRun();
        Step(10, 1);
        string[] colours = { "Blue", "Yellow", "Red" };
        // Note maps codes 1 to 3 to H, J and K; each note must play the Blue, Yellow or Red
        // particles at the player, make its Note clip the last played, and set sing1 to sing3 on
        // both mouths.
        for (int note = 1; note <= 3; note++)
        {
            Press(Note(note));
            var particles = Find(colours[note - 1]);
            Assert.True(particles.GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(Player.position, particles.transform.position);
            Assert.Equal("Note " + colours[note - 1].ToLower(), played.Last().clip.name);
            Assert.True(Find("Mouth 1").GetComponent<Animator>().GetBool("sing" + note));
            Assert.True(Find("Mouth 2").GetComponent<Animator>().GetBool("sing" + note));
        }
    }

    [Fact]
    public void SingingTheDoorColoursInOrderOpensIt()
    {
        Pieces(true, false);
        StartRun();
        var door = ReadyDoor();
        var markers = door.combinationdingens.transform;
        for (int i = 0; i < 3; i++)
        {
            // Each correct note greys its marker, and after the first the arrow must be at 315
            // degrees.
            Press(Note(door.lengthOfCombination[i]));
            Assert.Equal(Color.grey, markers.GetChild(i).renderer.material.color);
            if (i == 0) Assert.Equal(315, door.arrow.transform.eulerAngles.z, 3);
        }
        Assert.False(door.door.renderer.enabled || door.door.collider.enabled);
        // After the third note the door's renderer and collider are off, and the player must get
        // one unit past the door within 400 frames.
        Until(() => Player.position.x > door.transform.position.x + 1, 400, 1);
    }

    [Fact]
    public void EnemiesMoveByKindAndASungNoteInReachRemovesThem()
    {
        Pieces(false, true);
        StartRun();
        var enemy = ReadyEnemy();
        var body = enemy.realEnemy.transform;
        var before = body.position;
        Step(15);
        // The enemy's kind is its first code: after 15 frames kind 1 must have moved right, kind 2
        // only vertically and kind 3 left.
        int kind = enemy.lengthOfCombination[0];
        if (kind == 1) Assert.True(body.position.x > before.x);
        if (kind == 2) Assert.True(body.position.x == before.x && body.position.y != before.y);
        if (kind == 3) Assert.True(body.position.x < before.x);
        // The player closes to within 5 units, the distance beyond which the fault tests expect a
        // note to be ignored; the matching note must then destroy both the creature and its
        // Combination.
        Until(() => Vector3.Distance(Player.position, body.position) < 5, 200, 1);
        Press(Note(kind));
        Assert.True(body == null && enemy == null);
    }

    [Fact]
    public void AnEnemyLeftBehindIsFlaggedDroppedAndDestroyed()
    {
        Pieces(false, true);
        StartRun();
        var enemy = ReadyEnemy();
        var body = enemy.realEnemy;
        // The player keeps up until the creature is flagged removeMe, by which time it must be
        // more than 10 units behind the camera.
        KeepUp(() => body.GetComponent<EnemyParameter>().removeMe, 600);
        Assert.True(body.transform.position.x < CameraX - 10);
        // Removal comes in two stages: 31 frames later the Combination is gone but the creature
        // remains, and 30 frames after that the creature is gone as well.
        Step(31);
        Assert.True(enemy == null && body != null);
        Step(30);
        Assert.True(body == null);
    }

    [Fact]
    public void KillZoneEndsTheRunAndStartOrTheButtonRestarts()
    {
        StartRun();
        // Standing still lets the kill zone catch the player, which must play GameOver from the
        // kill zone's own source and set the body's ded parameter.
        Until(() => GameParameters.dead, 300);
        Assert.Contains(played, p => p.clip.name == "GameOver" && p.source.gameObject.name == "KillZone");
        Assert.True(Find("Body").GetComponent<Animator>().GetBool("ded"));
        Step();
        Assert.True(Drawn("Interface/Button_Repeat"));
        // While dead the camera stays put; Start restarts at the prompt with the camera at 0, and
        // after a second death a centre click does the same.
        float stopped = CameraX;
        Step(10);
        Assert.Equal(stopped, CameraX);
        Press("Start");
        Step();
        Assert.True(CameraX == 0 && Drawn("Interface/PressA"));
        Press("Jump");
        Until(() => GameParameters.dead, 300);
        Click(512, 384);
        Step();
        Assert.True(CameraX == 0 && Drawn("Interface/PressA") && !GameParameters.dead);
    }

    [Fact]
    public void RecordIsSavedFlaggedAndBeaten()
    {
        // RecordPast returns the record after a death past x 8, and the same value must also be
        // saved in PlayerPrefs under record.
        float record = RecordPast(8);
        Assert.Equal(record, PlayerPrefs.GetFloat("record"));
        Click(512, 384);
        Press("Jump");
        // On the next run the flag spawns at the record rounded to one decimal, so 8.46 gives 8.5,
        // and the record text shows the same figure.
        Assert.Equal(float.Parse(record.ToString("f1")), Find("Record flag(Clone)").transform.position.x);
        Assert.True(Drawn(t => t.Contains("Record: " + record.ToString("f1"))));
        // Running on, NEW HIGHSCORE must appear, the record must rise above the old one, and the
        // highscore text must follow it.
        Until(() => Drawn(t => t == "NEW HIGHSCORE"), 200, 1);
        Until(() => GameParameters.Record > record, 30, 1);
        Assert.True(Drawn(t => t.Contains("Highscore: " + GameParameters.Record.ToString("f1"))));
    }

    [Fact]
    public void PauseHoldsAnimationAndParticlesAndOffersMuteAndReturn()
    {
        StartRun();
        Step(10, 1);
        var body = Find("Body").GetComponent<Animator>();
        var blue = Player.GetComponent<MakeSomeNoise>().blue.GetComponent<ParticleSystem>();
        Press(KeyCode.P);
        // P must turn on the pause flag, animator playback and the particles' pause together, and
        // draw the return button.
        Assert.True(GameParameters.pause && body.inPlayback && blue.isPaused);
        Assert.True(Drawn("Interface/Button_Return"));
        // While paused, the three points along the top act as return, mute and back to menu, and
        // Start pauses again.
        Click(969, 55);
        Assert.False(GameParameters.pause || body.inPlayback || blue.isPaused);
        Press("Start");
        Assert.True(GameParameters.pause);
        Click(869, 55);
        Assert.True(GameParameters.muted && Find("Camera rig").GetComponent<AudioSource>().mute);
        Click(769, 55);
        Step();
        Assert.True(GameParameters.inMenu && Drawn("Titlescreen/Titlescreen"));
    }

    [Fact]
    public void BackgroundScrollsAndTheLightFlickers()
    {
        StartRun();
        var material = Find("Background").renderer.material;
        var light = Find("Light").GetComponent<Light>();
        var offsets = new HashSet<float>();
        var levels = new HashSet<float>();
        for (int i = 0; i < 60; i++)
        {
            Step();
            offsets.Add(material.GetTextureOffset("_MainTex").x);
            levels.Add(light.intensity);
        }
        // Over 60 frames the texture offset must take more than 30 distinct values, and the light
        // must take more than one level, each between 0.6 and 1.
        Assert.True(offsets.Count > 30 && levels.Count > 1);
        Assert.All(levels, level => Assert.InRange(level, 0.6f, 1f));
    }

    [Fact]
    public void EditorHelpersReplaceJitterAndRemoveMeshColliders()
    {
        Step();
        var editor = Find("Editor");
        var roots = Host.Objects().Where(g => g.transform.parent == null).ToList();
        var before = roots.Select(g => g.transform.position.z).ToList();
        // Every root object must shift in z by at most 0.1, and at least one must shift at all.
        editor.SendMessage("ChangeZIndex", SendMessageOptions.RequireReceiver);
        var moved = roots.Select((g, i) => g.transform.position.z - before[i]).ToList();
        Assert.All(moved, dz => Assert.InRange(dz, -0.1f, 0.1f));
        Assert.Contains(moved, dz => dz != 0);
        // A child named Lid on the first crate and a second, empty Crate are added before Change;
        // afterwards no object named Crate may remain, and Barrel must sit at x 5, y -1.
        new GameObject("Lid").transform.parent = Find("Crate").transform;
        new GameObject("Crate");
        var both = new GameObject("Both");
        both.AddComponent<Collider>();
        both.AddComponent<MeshCollider>();
        editor.SendMessage("Change", SendMessageOptions.RequireReceiver);
        Assert.Null(Find("Crate"));
        Assert.Equal(new Vector3(5, -1, 0), Find("Barrel").transform.position - new Vector3(0, 0, Find("Barrel").transform.position.z));
        // RemoveMeshCollider must strip each MeshCollider, including one on an object that also
        // has a plain Collider, which stays.
        editor.SendMessage("RemoveMeshCollider", SendMessageOptions.RequireReceiver);
        Assert.Null(Find("Background").GetComponent<MeshCollider>());
        Assert.True(both.GetComponent<MeshCollider>() == null && both.collider != null);
    }
}
