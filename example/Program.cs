/*
 * Drives the game from text commands. Main registers the scenes with the song named by the first
 * argument (Normal when none is given) and loads MainMenu. It then passes each line of standard
 * input to Run until Application.Quit sets quitRequested or the input ends. Only click and wait
 * advance frames; select, stick and press just set state that the next stepped frame reads. show
 * prints one line per live object, listing whichever of the known components it carries.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: registers the scenes, loads MainMenu, then runs the frames and the
/// commands read from standard input until the game quits or the input ends.
/// </summary>
public static class Program
{
    public const float Frame = 1f / 60f;
    private static readonly string[] colours = { "Green", "Red", "Blue", "Yellow" };

    public static void Main(string[] args)
    {
        Scenes.Register(args.Length > 0 ? args[0] : "Normal");
        SceneManager.LoadScene("MainMenu");
        string line;
        // quitRequested is tested before reading, so a command that quits the game ends the loop
        // without waiting for another line.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// One command: select NAME, click, stick X Y, press COLOUR, wait SECONDS or show.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault();
        // A name is looked up only when the command has exactly two words, and the first live
        // object with that name wins.
        GameObject named = words.Length == 2 ? Engine.objects.FirstOrDefault(go => go.name == words[1]) : null;
        // Selecting an object that has no Button falls through to the "Can't read" message.
        if (command == "select" && named?.GetComponent<Button>() != null)
        {
            GameObject.FindGameObjectWithTag("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(named);
        }
        else if (command == "click" && words.Length == 1)
        {
            Input.PressButton("Submit");
            // The press turns into a down state at the start of this one frame and is cleared at
            // its end, so Submit is seen for exactly one frame.
            Engine.Step(Frame);
        }
        else if (command == "stick" && words.Length == 3 && Number(words[1], out float x) && Number(words[2], out float y))
        {
            Input.SetAxis("Horizontal", x);
            Input.SetAxis("Vertical", y);
        }
        else if (command == "press" && words.Length == 2 && colours.Contains(words[1]))
        {
            Input.PressButton(words[1]);
        }
        else if (command == "wait" && words.Length == 2 && Number(words[1], out float seconds))
        {
            // The frame count is rounded: wait 0.5 gives 30 frames, and wait 0.005 gives 0.3,
            // which rounds to 0 frames.
            for (int i = 0; i < Math.Round(seconds / Frame); i++)
            {
                Engine.Step(Frame);
            }
        }
        else if (command == "show" && words.Length == 1)
        {
            Engine.objects.ForEach(Show);
        }
        else
        {
            Console.WriteLine("Can't read: " + line);
        }
    }

    private static bool Number(string word, out float value)
    {
        // The invariant culture makes "0.5" parse the same way everywhere, and a decimal comma is
        // rejected.
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    private static void Show(GameObject go)
    {
        Transform t = go.transform;
        string line = $"{go.name} [{go.tag}] at {t.position} turned {t.eulerAngles} scaled {t.localScale}";
        Text text = go.GetComponent<Text>();
        Button button = go.GetComponent<Button>();
        Notes note = go.GetComponent<Notes>();
        Results results = go.GetComponent<Results>();
        Animator animator = go.GetComponent<Animator>();
        SkinnedMeshRenderer mesh = go.GetComponent<SkinnedMeshRenderer>();
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        AudioSource song = go.GetComponent<AudioSource>();
        line += text != null ? $" text \"{text.text}\"" : "";
        line += button != null ? $" interactable {button.interactable}" : "";
        line += note != null ? $" note {note.color} direction {note.direction} precision {note.precision}" : "";
        line += results != null ? $" score {results.score} best streak {results.highestStreak}" : "";
        // stateName is null when there is no Animator or the Animator has no states, so nothing is
        // added.
        line += animator?.stateName != null ? $" state {animator.stateName}" : "";
        line += mesh != null ? $" skin {mesh.material.GetTexture("_MainTex")?.name}" : "";
        line += sprite != null ? $" sprite {sprite.sprite?.name}" : "";
        line += song != null ? $" song playing {song.isPlaying}" : "";
        Console.WriteLine(line);
    }
}
