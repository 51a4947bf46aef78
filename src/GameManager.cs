/*
 * Runs the chart as a series of chunks driven through an Animator. Each ChunkChecker call counts
 * down one loop of the current chunk, and when the count hits zero the table for the chosen song
 * advances chunkId, fires "moveOn" and loads the next chunk's loop count. Start must run first,
 * because it caches the four target positions in lane order and sets the counter to 1. Victory
 * switches to the "Victory" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    // all 4 directions that the player can be
    private Vector3 topRight;
    private Vector3 topLeft;
    private Vector3 bottomRight;
    private Vector3 bottomLeft;
    private AudioSource player;
    public string songChoice = "Normal";
    // the 4 Targets that were generated
    public GameObject tr;
    public GameObject tl;
    public GameObject br;
    public GameObject bl;
    /// <summary>
    /// The order is topRight, topLeft, bottomRight, bottomLeft, which matches the angle table 45,
    /// 135, -45, -135 in Notes, so index 0 is both the top-right target and the 45° lane.
    /// </summary>
    private Vector3[] positions;
    private int chunkId;
    private int loopCounter;
    private float[] times = {0.8f};
    public GameObject note;
    private Animator anim;


    // Start is called before the first frame update
    void Start()
    {
        //setting up targets' position here
        topRight = tr.transform.position;
        topLeft = tl.transform.position;
        bottomRight = br.transform.position;
        bottomLeft = bl.transform.position;
        // Vector3 is a struct, so these are copies taken at Start, and moving a target later
        // doesn't change where notes appear.
        positions = new Vector3[] { topRight, topLeft, bottomRight, bottomLeft };
        anim = GetComponent<Animator>();
        chunkId = 0;
        anim.SetTrigger("moveOn");
        player = GetComponent<AudioSource>();
        loopCounter = 1;
    }

    private void PlaySong()
    {
        player.Play();
    }

    public void Blank()
    {

    }

    private void Spawn()
    {

        // With int arguments the upper bound is excluded, so randomIndex is 0 to 3, which is valid
        // for both positions and setDirection.
        int randomIndex = Random.Range(0, 4);
        Vector3 pos = positions[randomIndex];
        GameObject go = Instantiate(note, pos, Quaternion.identity);
        go.GetComponent<Notes>().setDirection(randomIndex);
    }

    public void ChunkChecker()
    {
        Debug.Log("Loopcounter is :" + loopCounter + " ::: It is being set to :" + (loopCounter - 1));
        loopCounter--;
        // Start leaves the counter at 1, so the first call drops it to 0 and enters chunk 1 with 3
        // loops. The next three calls go 2, 1, 0, and then chunk 2 starts.
        if (loopCounter == 0)
        {
            switch (songChoice)
            {
                // Easy, and any unlisted songChoice, leaves the counter at 0, so later calls take
                // it below zero and the chunk never changes again.
                case "Easy":
                    break;

                case "Normal":
                    GetNextNormalChunk();
                    break;

                case "Hard":
                    GetNextHardChunk();
                    break;
            }
        }
    }

    private void GetNextNormalChunk()
    {
        Debug.Log("Changing chunks!");
        // chunkId is tested before the increment, so startTrigger is set on the change from chunk
        // 1 into chunk 2, not on entering chunk 1.
        if (chunkId == 1)
        {
            anim.SetBool("startTrigger", true);
        }
        anim.SetTrigger("moveOn");
        chunkId++;
        switch (chunkId)
        {
            case 1:
                loopCounter = 3;
                break;

            case 2:
                loopCounter = 2;
                break;

            case 3:
                loopCounter = 2;
                break;

            case 4:
                loopCounter = 2;
                break;

            case 5:
                loopCounter = 2;
                break;

            case 6:
                loopCounter = 2;
                break;

            case 7:
                loopCounter = 2;
                break;

            case 8:
                loopCounter = 1;
                break;

            case 9:
                loopCounter = 3;
                break;

            case 10:
                loopCounter = 6;
                break;

            case 11:
                loopCounter = 2;
                break;

            // Chunk 12 fires "moveOn" a second time in the same call and sets no loop count, so
            // the counter stays at 0 and then goes negative, and no later chunk is reached.
            case 12:
                anim.SetTrigger("moveOn");
                break;

        }
    }

    private void GetNextHardChunk()
    {
        Debug.Log("Calling hard!");
        anim.SetTrigger("moveOn");
        chunkId++;
        switch (chunkId)
        {
            case 1:
                loopCounter = 1;
                break;

            case 2:
                loopCounter = 1;
                break;

            case 3:
                loopCounter = 1;
                break;

            case 4:
                loopCounter = 2;
                break;

            case 5:
                loopCounter = 2;
                break;

            case 6:
                loopCounter = 2;
                break;

            case 7:
                loopCounter = 1;
                break;

            case 8:
                loopCounter = 1;
                break;

            case 9:
                loopCounter = 1;
                break;

            case 10:
                loopCounter = 1;
                break;

            case 11:
                loopCounter = 1;
                break;

            case 12:
                loopCounter = 1;
                break;

            case 13:
                loopCounter = 1;
                break;

            case 14:
                loopCounter = 2;
                break;

            case 15:
                loopCounter = 2;
                break;
            case 16:
                loopCounter = 4;
                break;
            // Hard never sets startTrigger, and its last chunk, 17, fires "moveOn" twice and
            // leaves the counter at 0.
            case 17:
                anim.SetTrigger("moveOn");
                break;

        }
    }

    public void Victory()
    {
        SceneManager.LoadScene("Victory");
    }

}
