using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the scene files MainMenu, Game and Victory would hold: the project's own
/// components with the fields that the scenes would set. The art is blank placeholders.
/// </summary>
public static class Scenes
{
    private static readonly string[] colours = { "Green", "Blue", "Red", "Yellow" };
    private static readonly (float, string)[] beats = { (0.8f, "Spawn"), (1.6f, "Spawn"), (2.4f, "Spawn"), (3.2f, "Spawn") };

    /// <summary>
    /// Registers the three scenes; the song (Easy, Normal or Hard) is the Game scene's songChoice.
    /// </summary>
    public static void Register(string song)
    {
        Register("MainMenu", MainMenu);
        Register("Game", () => Game(song));
        Register("Victory", Victory);
    }

    /// <summary>
    /// The note prefab: the notes script and an Animator, then seven children: the mesh, the four
    /// nested zones, one more child, and the button sprite as child 6.
    /// </summary>
    public static GameObject NotePrefab<T>() where T : MonoBehaviour, new()
    {
        GameObject note = Engine.Prefab("Note");
        dynamic notes = note.AddComponent<T>();
        notes.skins = colours.Select(c => new Texture { name = c }).ToArray();
        notes.buttons = colours.Select(c => new Sprite { name = c }).ToArray();
        note.AddComponent<Animator>();
        Child(note, "Mesh").AddComponent<SkinnedMeshRenderer>();
        string[] zones = { "Miss", "Bad", "Okay", "Perfect" };
        float[] radii = { 1.5f, 1f, 0.6f, 0.3f };
        for (int i = 0; i < zones.Length; i++)
        {
            GameObject zone = Child(note, zones[i]);
            zone.tag = zones[i];
            zone.AddComponent<Collider>().radius = radii[i];
        }
        Child(note, "Shadow");
        Child(note, "Button").AddComponent<SpriteRenderer>();
        return note;
    }

    private static void Register(string name, Action build)
    {
        Engine.RegisterScene(name, () =>
        {
            Console.WriteLine("Scene: " + name);
            build();
        });
    }

    private static void MainMenu()
    {
        NavigateBtn menu = new GameObject("Menu").AddComponent<NavigateBtn>();
        menu.startButton = MakeButton("Start", menu.StartGame, menu.ResizeStart);
        menu.creditsButton = MakeButton("Credits", menu.Credits, menu.ResizeCredits);
        menu.quitButton = MakeButton("Quit", menu.QuitGame, menu.ResizeQuit);
        menu.exitButton = MakeButton("Exit", menu.CloseCredits, null);
        menu.credits = Child(menu.gameObject, "CreditsPanel");
        Animator panel = menu.credits.AddComponent<Animator>();
        panel.AddState("Hidden", 1f, "Appear");
        panel.AddState("Shown", 1f, "Depart");
        MakeEventSystem();
    }

    /// <summary>
    /// The chart: an idle entry state, a first state that starts the song, one state per chunk
    /// that spawns on the beat, and a last chunk that calls Victory once its notes have passed.
    /// </summary>
    private static void Game(string song)
    {
        GameObject manager = new GameObject("GameManager");
        Animator chart = manager.AddComponent<Animator>();
        manager.AddComponent<AudioSource>();
        GameManager game = manager.AddComponent<GameManager>();
        game.songChoice = song;
        game.tr = Target("TopRight", 3f, 3f);
        game.tl = Target("TopLeft", -3f, 3f);
        game.br = Target("BottomRight", 3f, -3f);
        game.bl = Target("BottomLeft", -3f, -3f);
        game.note = NotePrefab<Notes>();
        int chunks = song == "Hard" ? 17 : 12;
        chart.AddState("Idle", 1f, "moveOn");
        chart.AddState("First", 3.2f, "moveOn", (0f, "PlaySong"), (3.2f, "ChunkChecker"));
        for (int i = 1; i < chunks; i++)
        {
            chart.AddState("Chunk" + i, 3.2f, "moveOn", beats.Append((3.2f, "ChunkChecker")).ToArray());
        }
        chart.AddState("Chunk" + chunks, 6.4f, null, beats.Append((6.4f, "Victory")).ToArray());

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Collider>().radius = 0.2f;
        player.AddComponent<ScoreManager>();
        InputManager input = player.AddComponent<InputManager>();
        input.arrow = Child(player, "Arrow");
        input.burstPrefab = Engine.Prefab("Burst");
        new GameObject("Results") { tag = "Results" }.AddComponent<Results>();
    }

    private static void Victory()
    {
        GetResults results = new GameObject("ResultsScreen").AddComponent<GetResults>();
        results.scoreText = Child(results.gameObject, "Score");
        results.scoreText.AddComponent<Text>();
        results.streakText = Child(results.gameObject, "Streak");
        results.streakText.AddComponent<Text>();
        GameOverManager over = new GameObject("GameOver").AddComponent<GameOverManager>();
        over.replayBut = MakeButton("Replay", over.Replay, over.ResizeReplay);
        over.mainMenuBut = MakeButton("MainMenu", over.GoToMainMenu, over.ResizeMainMenu);
        MakeEventSystem();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    private static Button MakeButton(string name, Action onClick, Action onSelect)
    {
        Button button = new GameObject(name).AddComponent<Button>();
        button.onClick = onClick;
        button.onSelect = onSelect;
        return button;
    }

    private static GameObject Target(string name, float x, float z)
    {
        GameObject target = new GameObject(name);
        target.transform.position = new Vector3(x, 0f, z);
        return target;
    }

    private static void MakeEventSystem()
    {
        new GameObject("EventSystem") { tag = "EventSystem" }.AddComponent<EventSystem>();
    }
}
