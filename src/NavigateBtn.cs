/*
 * Main menu. Hides the cursor, opens and closes the credits panel through a child Animator while
 * swapping which buttons are interactable, loads "Game" or quits, and enlarges the focused button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NavigateBtn : MonoBehaviour
{

    public Button exitButton;
    public Button creditsButton;
    public Button startButton;
    public Button quitButton;
    public GameObject credits;

    EventSystem e;

    private int[] choices = { 0, 1 };

    void Awake()
    {
        Cursor.visible = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The EventSystem is found by tag so Credits and CloseCredits can move the selection. One
        // object must carry that tag.
        GameObject go = GameObject.FindGameObjectWithTag("EventSystem");
        e = go.GetComponent<EventSystem>();
        // Exit is usable only while credits are shown.
        exitButton.interactable = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartGame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
    }

    public void Credits() {
        GetComponentInChildren<Animator>().SetTrigger("Appear");
        exitButton.interactable = true;
        startButton.interactable = false;
        creditsButton.interactable = false;
        quitButton.interactable = false;
        // Selection moves to the only interactable button, so keyboard or pad navigation isn't
        // left on a disabled one.
        e.SetSelectedGameObject(exitButton.gameObject);
    }

    public void CloseCredits() {
        GetComponentInChildren<Animator>().SetTrigger("Depart");
        exitButton.interactable = false;
        startButton.interactable = true;
        creditsButton.interactable = true;
        quitButton.interactable = true;
        // Focus returns to the credits button that opened the panel.
        e.SetSelectedGameObject(creditsButton.gameObject);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void ResizeStart()
    {
        // The focused button is drawn at 2x and the other two at 0.75x.
        startButton.transform.localScale = new Vector3(2f, 2f, 2f);
        creditsButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        quitButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
    }

    public void ResizeCredits()
    {
        startButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        creditsButton.transform.localScale = new Vector3(2f, 2f, 2f);
        quitButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
    }

    public void ResizeQuit()
    {
        startButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        creditsButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        quitButton.transform.localScale = new Vector3(2f, 2f, 2f);
    }
}
