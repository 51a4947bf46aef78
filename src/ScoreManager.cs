using UnityEngine;

/// <summary>
/// Keeps the score, the current streak and the best streak of the judged notes, and puts the score
/// and best streak into Results after each one.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    // Points for precision 0 (Bad), 1 (Okay) and 2 (Perfect).
    private int[] points = { 50, 100, 300 };
    private int score;
    private int streak;
    private int highestStreak;
    private Results results;

    // Start is called before the first frame update
    void Start()
    {
        // Results sits in the Game scene and keeps itself across the change to the results screen.
        results = GameObject.FindGameObjectWithTag("Results").GetComponent<Results>();
    }

    /// <summary>
    /// -1 is a miss, which adds nothing and ends the streak. 0 (Bad), 1 (Okay) and 2 (Perfect) are
    /// hits, which add one to the streak and points that grow with precision.
    /// </summary>
    public void hitProgress(int precision)
    {
        if (precision < 0)
        {
            streak = 0;
        }
        else
        {
            streak++;
            score += points[precision];
            if (streak > highestStreak)
            {
                highestStreak = streak;
            }
        }
        results.score = score;
        results.highestStreak = highestStreak;
    }
}
