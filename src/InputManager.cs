/*
 * Judges hits on notes that reach the player. Trigger zones set each note's precision as it
 * passes, and a note that enters "Miss" joins a queue in arrival order. Update turns the stick
 * into an angle, turns the arrow on exact diagonals, and on any colour press grades the front note
 * by colour and direction. rightNote and wrongNote both report to ScoreManager.hitProgress and
 * remove that note.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class InputManager : MonoBehaviour
{
    private float horizontal;
    private float vertical;
    public GameObject burstPrefab;
    private GameObject burst;
    public GameObject arrow;
    private string curButton;
    private string curNote;
    private List<GameObject> curNoteGo;
    private Notes NoteClass;
    private bool hasNote;
    private int curNoteState = -1;
    private ScoreManager scoreManage;
    private float direction;

    void Start()
    {
        curNoteGo = new List<GameObject>();
        scoreManage = GetComponent<ScoreManager>();
        // The starting yaw of -45 is the one Update gives for the stick pointing up-left (135°).
        arrow.transform.eulerAngles = new Vector3(0, -45, 0);
    }

    // Update is called once per frame
    void Update()
    {

        horizontal = Input.GetAxis("Horizontal");
        vertical = Input.GetAxis("Vertical");

        // The angle is in degrees, counterclockwise from the right: stick (1,1) gives 45 and
        // (-1,-1) gives -135. A centred stick gives Atan2(0,0) = 0.
        direction = Mathf.Atan2(vertical, horizontal) * Mathf.Rad2Deg;
        // These are exact float comparisons, so the arrow turns only when both axes have equal
        // magnitude, and otherwise keeps its last rotation.
        if (direction == 45)
        {
            arrow.transform.eulerAngles = new Vector3(0, 45, 0);
        }
        if (direction == 135)
        {
            arrow.transform.eulerAngles = new Vector3(0, -45, 0);
        }
        if (direction == -135)
        {
            arrow.transform.eulerAngles = new Vector3(0, 225, 0);
        }
        if (direction == -45)
        {
            arrow.transform.eulerAngles = new Vector3(0, 135, 0);
        }

        // hasNote is true only while the queue holds a note, which guards every curNoteGo[0] read
        // below.
        if (hasNote == true)
        {
            if (Input.GetButtonDown("Green") || Input.GetButtonDown("Red") || Input.GetButtonDown("Blue") || Input.GetButtonDown("Yellow"))
            {
                if (isItRight() == true)
                {
                    rightNote(curNoteGo[0].GetComponent<Notes>().precision);
                }
                else
                {
                    wrongNote();
                }
            }
        }

    }

 

    private bool isItRight()
    {
        // Each pressed button is checked in turn, and a colour mismatch falls through. Pressing
        // Green and Red together on a Red note is judged by direction only, and no matching button
        // returns false.
        if (Input.GetButtonDown("Green"))
        {
            if (curNoteGo[0].GetComponent<Notes>().color == "Green")
            {
                return directionRight(curNoteGo[0].GetComponent<Notes>().direction);
            }
        }
        if (Input.GetButtonDown("Red"))
        {
            if (curNoteGo[0].GetComponent<Notes>().color == "Red")
            {
                return directionRight(curNoteGo[0].GetComponent<Notes>().direction);
            }
        }
        if (Input.GetButtonDown("Blue"))
        {
            if (curNoteGo[0].GetComponent<Notes>().color == "Blue")
            {
                return directionRight(curNoteGo[0].GetComponent<Notes>().direction);
            }
        }
        if (Input.GetButtonDown("Yellow"))
        {
            if (curNoteGo[0].GetComponent<Notes>().color == "Yellow")
            {
                return directionRight(curNoteGo[0].GetComponent<Notes>().direction);
            }
        }
        return false;
    }

    /// <summary>
    /// This accepts a 90-degree window centred on the lane angle, e.g. lane 45 accepts 0..90. It
    /// wraps at ±180, so for -135 the stick straight left, read as 180, is accepted too.
    /// </summary>
    private bool directionRight(float dir)
    {

        // For example, lane 45 with the stick at 100 gives DeltaAngle 55 and is rejected. A
        // centred stick reads 0, exactly 45 from lanes 45 and -45, so it passes for them.
        if (Mathf.Abs(Mathf.DeltaAngle(dir, direction)) > 45)
        {
            return false;
        }
        return true;

    }

    private void rightNote(int noteNum)
    {
        // The burst appears only for Okay (1) and Perfect (2). Bad (0) still reaches hitProgress
        // but shows no effect.
        if (noteNum > 0) {
            burst = Instantiate(burstPrefab, curNoteGo[0].transform.position, Quaternion.identity);

            Destroy(burst, 0.5f);
        }
        scoreManage.hitProgress(noteNum);
        killNote();
    }

    private void wrongNote()
    {
        scoreManage.hitProgress(-1);
        killNote();
    }

    /// <summary>
    /// Takes the front note out of the queue and destroys it. hasNote stays set while more notes
    /// are still waiting, so the next one can be hit.
    /// </summary>
    private void killNote()
    {
        // Count is read before RemoveAt, so "> 1" means at least one note remains afterwards. The
        // queue must not be empty here.
        hasNote = curNoteGo.Count > 1;
        NoteClass = null;
        GameObject go = curNoteGo[0];
        curNoteGo.RemoveAt(0);
        Destroy(go);
    }

    private void OnTriggerEnter(Collider col)

    {
        switch (col.tag)

        {
            case "Miss":

                // Entering Miss is the only place a note joins the queue. Precision -1 means a
                // right press now reports the same value as wrongNote.
                curNoteGo.Add(col.transform.parent.gameObject);

                hasNote = true;
                col.transform.parent.GetComponent<Notes>().precision = -1;
                break;

            case "Bad":
                col.transform.parent.GetComponent<Notes>().precision = 0;
                break;

            case "Okay":
                col.transform.parent.GetComponent<Notes>().precision = 1;
                break;

            case "Perfect":
                col.transform.parent.GetComponent<Notes>().precision = 2;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Leaving Perfect drops precision to 1 and leaving Okay drops it to 0. Leaving Bad scores a
    /// miss and removes the front of the queue, which is the oldest queued note and not necessarily
    /// col's.
    /// </summary>
    private void OnTriggerExit(Collider col)
    {
        switch (col.tag)
        {

            case "Perfect":

                col.transform.parent.GetComponent<Notes>().precision = 1;

                break;

            case "Okay":

                col.transform.parent.GetComponent<Notes>().precision = 0;

                break;

            case "Bad":

                wrongNote();

                break;

            default:
                break;
        }
    }

}
