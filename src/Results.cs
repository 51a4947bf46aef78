using UnityEngine;

/// <summary>
/// Holds the final score and best streak across the scene change to the results screen.
/// </summary>
public class Results : MonoBehaviour
{

    public int score;
    public int highestStreak;

    void Awake()
    {
        // Without this, the values would be lost when the game scene unloads.
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
