/*
 * Checks rules that the jobs depend on but a plain run might not exercise: a wrong note resetting
 * a door, a note aimed at an enemy out of reach, the mapping of level-part flags to indices, a
 * saved record read back on restart, and pause freezing movement. Each test inherits from Play, so
 * it starts from reset static parameters and its own preferences file, and it drives the scene
 * through Step, Press and Click.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Faults in the rules that the jobs rest on, which a plain run can miss.</summary>
public class FaultTests : Play
{
    [Fact]
    public void WrongNoteRestoresTheDoorColoursAndStartsOver()
    {
        Pieces(true, false);
        StartRun();
        var door = ReadyDoor();
        var first = door.combinationdingens.transform.GetChild(0).renderer.material;
        var colour = first.color;
        Press(Note(door.lengthOfCombination[0]));
        // Note codes run from 1 to 3, so code % 3 + 1 is always a different code (1 gives 2, 2
        // gives 3, 3 gives 1), which makes this press a wrong note.
        Press(Note(door.lengthOfCombination[1] % 3 + 1));
        // The first marker's colour and the arrow's angle must return to their starting values,
        // and the full sequence must still open the door afterwards.
        Assert.Equal(colour, first.color);
        Assert.Equal(45, door.arrow.transform.eulerAngles.z, 3);
        foreach (int code in door.lengthOfCombination) Press(Note(code));
        Assert.False(door.door.collider.enabled);
    }

    [Fact]
    public void NoteForAnEnemyOutOfReachIsIgnored()
    {
        Pieces(false, true);
        StartRun();
        var enemy = ReadyEnemy();
        // The enemy is more than 5 units away when it is ready, so the note is sung from out of
        // reach.
        Assert.True(Vector3.Distance(Player.position, enemy.realEnemy.transform.position) > 5);
        Press(Note(enemy.lengthOfCombination[0]));
        Assert.True(enemy != null && enemy.realEnemy != null);
    }

    [Fact]
    public void AllowedLevelpartsMapsFlagsToIndicesAndIgnoresAnEmptyMask()
    {
        var allowed = typeof(CameraMovement).GetField("allowedParts", BindingFlags.Instance | BindingFlags.NonPublic);
        Pieces(true, false, true);
        Step();
        // allowedParts is private, so it is read by reflection; the flags true, false, true become
        // the indices of the set flags, 0 and 2.
        Assert.Equal(new[] { 0, 2 }, allowed.GetValue(Find("Camera rig").GetComponent<CameraMovement>()));
        Host.Load("Testlevel");
        Pieces(false, false);
        Step();
        // With no flag set, the result is an int array of 28 zeros rather than an empty array.
        Assert.Equal(new int[28], allowed.GetValue(Find("Camera rig").GetComponent<CameraMovement>()));
    }

    [Fact]
    public void SavedRecordIsReadBackWhenTheGameStartsAgain()
    {
        float record = RecordPast(6);
        // The in-memory record is cleared before the reload, so the later equality can hold only
        // if the value is read back from the preferences file.
        GameParameters.Record = 0;
        GameParameters.resetParameters();
        Host.Load("Testlevel");
        Step();
        Assert.Equal(record, GameParameters.Record);
        Assert.NotNull(Find("Record flag(Clone)"));
    }

    [Fact]
    public void NothingMovesWhilePaused()
    {
        Pieces(false, true);
        StartRun();
        var enemy = ReadyEnemy().realEnemy.transform;
        Press(KeyCode.P);
        float camera = CameraX;
        var player = Player.position;
        var creature = enemy.position;
        // Horizontal is held at 1 for thirty paused frames, so the camera, player or creature
        // would move if pause did not hold them.
        Step(30, 1);
        Assert.Equal(camera, CameraX);
        Assert.Equal(player, Player.position);
        Assert.Equal(creature, enemy.position);
    }
}
