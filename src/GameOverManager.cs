/*
 * Button handlers for the results screen. Both navigation buttons destroy the "Results" object,
 * which otherwise survives scene loads, before loading the next scene. The resize handlers enlarge
 * the focused button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameOverManager : MonoBehaviour
{

    EventSystem e;
    public Button replayBut;
    public Button mainMenuBut;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void GoToMainMenu()
    {
        Destroy(GameObject.FindGameObjectWithTag("Results"));
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }

    public void Replay()
    {
        Destroy(GameObject.FindGameObjectWithTag("Results"));
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
    }

    public void ResizeReplay() {
        // The focused button is drawn at twice its size and the other at 0.75, and ResizeMainMenu
        // does the reverse.
        replayBut.transform.localScale = new Vector3(2f, 2f, 2f);
        mainMenuBut.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
    }

    public void ResizeMainMenu() {
        mainMenuBut.transform.localScale = new Vector3(2f, 2f, 2f);
        replayBut.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
    }

}
