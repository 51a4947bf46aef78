/*
 * Drives the example's scenes through the engine's shared static state. Input is fed as
 * Program.Run commands ("stick", "select", "click", "press", "wait") and time is advanced with
 * Engine.Step, then the tests assert on scene names, button scales, scores and note positions. The
 * constructor resets that state before each test. The private helpers build on each other: Load
 * starts a scene, Until steps frames until a condition holds, NextNote waits through Until, and
 * Aim and Press turn a lane or colour into stick and button commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs, played through the example's scenes, and the rules that they rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one.
    /// </summary>
    public GameTests()
    {
        // Iterates over a copy, so the loop does not depend on whether Destroy changes
        // Engine.objects right away.
        foreach (GameObject go in Engine.objects.ToList())
        {
            Object.Destroy(go);
        }
        Engine.Step(0f);
        // Re-centres the stick so an aim left by an earlier test does not carry over.
        Program.Run("stick 0 0");
        Cursor.visible = true;
        Application.quitRequested = false;
    }

    [Fact]
    public void MenuGrowsTheFocusedButtonTogglesCreditsQuitsAndStarts()
    {
        Load("MainMenu");
        Assert.False(Cursor.visible);
        Program.Run("select Credits");
        // The focused button is scaled to 2 and the others to 0.75.
        Assert.Equal(new[] { 0.75f, 2f, 0.75f }, Scales("Start", "Credits", "Quit"));
        Program.Run("click");
        // While the credits are shown, only Exit can be clicked and it takes the focus; hiding
        // them gives the focus back to Credits.
        Assert.Equal("Shown", Find<NavigateBtn>().credits.GetComponent<Animator>().stateName);
        Assert.Equal(new[] { false, false, false, true }, Interactable("Start", "Credits", "Quit", "Exit"));
        Assert.Equal("Exit", Find<EventSystem>().currentSelectedGameObject.name);
        Program.Run("click");
        Assert.Equal("Hidden", Find<NavigateBtn>().credits.GetComponent<Animator>().stateName);
        Assert.Equal(new[] { true, true, true, false }, Interactable("Start", "Credits", "Quit", "Exit"));
        Assert.Equal("Credits", Find<EventSystem>().currentSelectedGameObject.name);
        Program.Run("select Quit");
        Assert.Equal(new[] { 0.75f, 0.75f, 2f }, Scales("Start", "Credits", "Quit"));
        Program.Run("click");
        Assert.True(Application.quitRequested);
        Program.Run("select Start");
        Assert.Equal(new[] { 2f, 0.75f, 0.75f }, Scales("Start", "Credits", "Quit"));
        Program.Run("click");
        Assert.Equal("Game", Engine.scene);
    }

    /// <summary>
    /// Unplayed, every note is missed, and Victory comes after the first loop, each chunk's
    /// loops and the last chunk.
    /// </summary>
    [Theory]
    [InlineData("Normal", 27)]
    [InlineData("Hard", 24)]
    public void ChartPlaysItsChunksThenLoadsVictory(string song, int chunkLoops)
    {
        Load("Game", song);
        Assert.True(Find<AudioSource>().isPlaying);
        // Starts at one because Load has already stepped one frame.
        int frames = 1;
        // The 10000-frame cap keeps the loop finite if Victory never loads.
        for (; Engine.scene == "Game" && frames < 10000; frames++)
        {
            Engine.Step(Program.Frame);
        }
        Assert.Equal("Victory", Engine.scene);
        // For Normal, (1 + 27) * 3.2 + 6.4 = 96 seconds of play, checked to one decimal place.
        Assert.Equal((1 + chunkLoops) * 3.2f + 6.4f, frames * Program.Frame, 1);
        Assert.Equal(0, Find<Results>().score);
    }

    [Fact]
    public void EasyNeverLeavesTheFirstChunk()
    {
        Load("Game", "Easy");
        Program.Run("wait 20");
        Assert.Equal("First", Find<GameManager>().GetComponent<Animator>().stateName);
    }

    [Fact]
    public void SpawnedNoteWearsItsColourAndCrossesToTheMirroredPoint()
    {
        Load("Game");
        // Removes the first Collider found; with it gone, CheckNote can follow a note all the way
        // to its end point.
        Object.Destroy(Find<Collider>());
        Notes note = null;
        for (int spawned = 1; spawned <= 8; spawned++)
        {
            // Each pass waits for exactly one more note than before, so the loop checks eight
            // notes in spawn order.
            Until(() => Engine.objects.Count(go => go.GetComponent<Notes>() != null) == spawned);
            note = Engine.objects.Select(go => go.GetComponent<Notes>()).Last(n => n != null);
            // A note's direction is the angle of its position in the x-z plane; for example, (3,
            // 0, 3) gives 45 degrees.
            Assert.Equal(note.direction, Mathf.Atan2(note.transform.position.z, note.transform.position.x) * Mathf.Rad2Deg, 3);
        }
        CheckNote(note.gameObject, note.color, note.direction);
    }

    [Fact]
    public void NotesIxroliaWearsItsColourAndCrossesToTheMirroredPoint()
    {
        Load("Game");
        Object.Destroy(Find<Collider>());
        // Placed at (-3, 0, 3), the note faces the origin at atan2(3, -3) = 135 degrees.
        GameObject go = Object.Instantiate(Scenes.NotePrefab<NotesIxrolia>(), new Vector3(-3f, 0f, 3f), Quaternion.identity);
        NotesIxrolia note = go.GetComponent<NotesIxrolia>();
        note.setDirection(1);
        CheckNote(go, note.color, note.direction);
    }

    [Fact]
    public void RightColourOnTheLaneInPerfectScoresStreaksAndBursts()
    {
        Load("Game");
        Notes note = NextNote();
        Aim(note.direction, 1f);
        // The press waits until the note's precision reaches 2, which scores 300 below.
        Until(() => note.precision == 2);
        Press(note.color);
        Assert.Equal(300, Find<Results>().score);
        Assert.Equal(1, Find<Results>().highestStreak);
        Assert.Contains(Engine.objects, go => go.name == "Burst(Clone)");
        Assert.DoesNotContain(note.gameObject, Engine.objects);
        HitBothOfTwoQueuedNotes(1f);
    }

    [Fact]
    public void ArrowTurnsOnTheDiagonalsOnly()
    {
        Load("Game");
        Transform arrow = Find<InputManager>().arrow.transform;
        Assert.Equal(-45f, arrow.eulerAngles.y);
        // Only the four diagonals turn the arrow; (1, 0.5) leaves it at 135 degrees from the
        // previous step.
        foreach ((string stick, float yaw) in new[] { ("1 1", 45f), ("-1 1", -45f), ("-1 -1", 225f), ("1 -1", 135f), ("1 0.5", 135f) })
        {
            Program.Run("stick " + stick);
            Program.Run("wait 0.02");
            Assert.Equal(yaw, arrow.eulerAngles.y);
        }
    }

    [Fact]
    public void PressIsIgnoredWithNoNoteInRangeAndWrongColourOrStickIsAMiss()
    {
        Load("Game");
        Notes first = NextNote();
        // The note is still at precision 0, so this press does nothing and the note stays.
        Press(first.color);
        Assert.Contains(first.gameObject, Engine.objects);
        Aim(first.direction, 1f);
        Until(() => first.precision == 2);
        Press(first.color == "Green" ? "Red" : "Green");
        Assert.DoesNotContain(first.gameObject, Engine.objects);
        Notes second = NextNote();
        // Aims 46 degrees off the lane; for lane 45 this gives a stick of about (1, -0.017).
        float off = (second.direction - 46f) * MathF.PI / 180f;
        // The invariant culture keeps a dot as the decimal separator whatever the machine's
        // locale.
        Program.Run(string.Format(CultureInfo.InvariantCulture, "stick {0} {1}", MathF.Cos(off), MathF.Sin(off)));
        Until(() => second.precision == 2);
        Press(second.color);
        Assert.DoesNotContain(second.gameObject, Engine.objects);
        Assert.Equal(0, Find<Results>().score);
    }

    [Fact]
    public void ZonesSetThePrecisionAndLeavingBadIsAMiss()
    {
        Load("Game");
        Notes note = NextNote();
        // Records each change of precision, so the list shows the order of the zones the note
        // crosses.
        List<int> seen = new List<int> { note.precision };
        // Stops when the note is removed, with a cap of 400 frames.
        for (int i = 0; i < 400 && Engine.objects.Contains(note.gameObject); i++)
        {
            Engine.Step(Program.Frame);
            if (seen.Last() != note.precision)
            {
                seen.Add(note.precision);
            }
        }
        Assert.Equal(new[] { 0, -1, 0, 1, 2, 1, 0 }, seen);
        Assert.DoesNotContain(note.gameObject, Engine.objects);
    }

    [Fact]
    public void InputTaldevoJudgesTheMirroredStick()
    {
        Load("Game");
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        InputManager input = player.GetComponent<InputManager>();
        // Replaces the player's input component with InputTaldevo and hands it the same arrow and
        // burst prefab, so the mirrored stick is judged in the same scene.
        Object.Destroy(input);
        InputTaldevo mirrored = player.AddComponent<InputTaldevo>();
        mirrored.arrow = input.arrow;
        mirrored.prefab = input.burstPrefab;
        Notes note = NextNote();
        Aim(note.direction, -1f);
        Until(() => note.precision == 2);
        Press(note.color);
        Assert.Equal(300, Find<Results>().score);
        HitBothOfTwoQueuedNotes(-1f);
    }

    [Fact]
    public void ScoreAndBestStreakReachTheResultsScreen()
    {
        Load("Game");
        ScoreManager score = Find<ScoreManager>();
        foreach (int precision in new[] { 0, 1, 2, -1, 2 })
        {
            score.hitProgress(precision);
        }
        Find<GameManager>().Victory();
        // One step is enough for the Victory scene to load and show the carried totals.
        Engine.Step(Program.Frame);
        Assert.Equal("Victory", Engine.scene);
        Assert.Equal("750", Find<GetResults>().scoreText.GetComponent<Text>().text);
        Assert.Equal("3", Find<GetResults>().streakText.GetComponent<Text>().text);
    }

    [Fact]
    public void ResultsButtonsGrowAndLeaveWithoutTheCarriedResults()
    {
        Load("Game");
        Find<ScoreManager>().hitProgress(2);
        Find<GameManager>().Victory();
        Program.Run("select Replay");
        Assert.Equal(new[] { 2f, 0.75f }, Scales("Replay", "MainMenu"));
        Program.Run("click");
        Assert.Equal("Game", Engine.scene);
        // Replay brings exactly one Results object, and its score starts again at 0.
        Assert.Equal(0, Assert.Single(Engine.objects, go => go.tag == "Results").GetComponent<Results>().score);
        Find<GameManager>().Victory();
        Program.Run("select MainMenu");
        Assert.Equal(new[] { 0.75f, 2f }, Scales("Replay", "MainMenu"));
        Program.Run("click");
        Assert.Equal("MainMenu", Engine.scene);
        Assert.Null(GameObject.FindGameObjectWithTag("Results"));
    }

    /// <summary>
    /// Registers the song before loading the scene, then steps one frame.
    /// </summary>
    private static void Load(string scene, string song = "Normal")
    {
        Scenes.Register(song);
        SceneManager.LoadScene(scene);
        Engine.Step(Program.Frame);
    }

    private static T Find<T>()
    {
        // Returns the first match in object order, or null when no object has a T.
        return Engine.objects.Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    private static void Until(Func<bool> done)
    {
        // Steps at most 1000 frames; the final assert fails the test if the condition never came
        // true.
        for (int i = 0; i < 1000 && !done(); i++)
        {
            Engine.Step(Program.Frame);
        }
        Assert.True(done());
    }

    private static float[] Scales(params string[] names)
    {
        // First throws when no object has that name, which fails the test.
        return names.Select(n => Engine.objects.First(go => go.name == n).transform.localScale.x).ToArray();
    }

    private static bool[] Interactable(params string[] names)
    {
        return names.Select(n => Engine.objects.First(go => go.name == n).GetComponent<Button>().interactable).ToArray();
    }

    /// <summary>
    /// Waits for the next spawned note that has not entered the Miss zone yet.
    /// </summary>
    private static Notes NextNote()
    {
        Notes note = null;
        // The lambda stores its match in note; LastOrDefault picks the most recently added note
        // still at precision 0.
        Until(() => (note = Engine.objects.Select(go => go.GetComponent<Notes>()).LastOrDefault(n => n != null && n.precision == 0)) != null);
        return note;
    }

    /// <summary>
    /// Points the stick at the lane, with the vertical axis mirrored when mirror is -1.
    /// </summary>
    private static void Aim(float lane, float mirror)
    {
        // x is 1 for lanes within 90 degrees of zero and -1 otherwise; y has the lane's sign times
        // mirror. For example, lane 135 with mirror 1 gives "stick -1 1", and lane -45 with mirror
        // -1 gives "stick 1 1".
        Program.Run($"stick {(Math.Abs(lane) < 90f ? 1 : -1)} {(lane > 0f ? mirror : -mirror)}");
    }

    /// <summary>
    /// Hits the front note while the next one is queued behind it, then that one too: the streak
    /// goes on from one to three.
    /// </summary>
    private static void HitBothOfTwoQueuedNotes(float mirror)
    {
        Notes front = NextNote();
        // Waiting until both notes reach precision -1 puts them in range at the same time.
        Until(() => front.precision == -1);
        Notes behind = NextNote();
        Until(() => behind.precision == -1);
        Aim(front.direction, mirror);
        Press(front.color);
        Aim(behind.direction, mirror);
        Until(() => behind.precision == 2);
        Press(behind.color);
        // Together with the calling test's first hit, these two hits make three in a row.
        Assert.Equal(3, Find<Results>().highestStreak);
    }

    private static void Press(string colour)
    {
        Program.Run("press " + colour);
        // The short wait lets the press be handled before the caller asserts.
        Program.Run("wait 0.02");
    }

    private static void CheckNote(GameObject note, string colour, float lane)
    {
        Vector3 start = note.transform.position;
        Program.Run("wait 0.02");
        // The note's texture and sprite are both named after its colour.
        Assert.Equal(colour, note.GetComponentInChildren<SkinnedMeshRenderer>().material.GetTexture("_MainTex").name);
        Assert.Equal(colour, note.GetComponentInChildren<SpriteRenderer>().sprite.name);
        // Maps the lane to the yaw expected for the seventh child: 45 gives 135, 135 gives 225,
        // -45 gives 45, and any other lane gives 315.
        float spriteYaw = lane switch { 45f => 135f, 135f => 225f, -45f => 45f, _ => 315f };
        Assert.Equal(spriteYaw, note.transform.GetChild(6).eulerAngles.y);
        // The note faces the origin; from (-3, 0, 3) this is atan2(3, -3) = 135 degrees.
        Assert.Equal(Mathf.Atan2(-start.x, -start.z) * Mathf.Rad2Deg, note.transform.eulerAngles.y);
        Program.Run("wait 3.1");
        // At 3.12 seconds the note has not yet arrived; by 3.22 seconds it sits exactly at the
        // mirrored point (-x, 0, -z).
        Assert.NotEqual(-start.x, note.transform.position.x);
        Program.Run("wait 0.1");
        Assert.Equal(new Vector3(-start.x, 0f, -start.z), note.transform.position);
    }
}
