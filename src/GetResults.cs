using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Copies the persisted score and best streak onto the results screen.
/// </summary>
public class GetResults : MonoBehaviour
{

    GameObject results;
    public GameObject scoreText;
    public GameObject streakText;

    // Start is called before the first frame update
    void Start()
    {
        // This needs a tagged Results object carried over from the game scene. Opening this scene
        // directly would leave it null and throw.
        results = GameObject.FindGameObjectWithTag("Results");
        scoreText.GetComponent<Text>().text = results.GetComponent<Results>().score.ToString();
        streakText.GetComponent<Text>().text = results.GetComponent<Results>().highestStreak.ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
