/*
 * Judges hits on notes reaching the player, with the stick angle measured clockwise. Notes
 * entering "Miss" are queued in arrival order, and zone triggers step each note's precision. A
 * colour press grades the front note by colour and a 45° direction window, then reports to
 * ScoreManager.hitProgress and removes it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class InputTaldevo : MonoBehaviour
{
    private float horizontal;
    private float vertical;
    public GameObject prefab;
    private GameObject instantiatedGo;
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
    }

    // Update is called once per frame
    void Update()
    {

        horizontal = Input.GetAxis("Horizontal");
        vertical = Input.GetAxis("Vertical");
        // The Atan2 result is negated, so angles run clockwise. Stick up-right (1,1) gives -45 and
        // turns the arrow to 135, while down-right (1,-1) gives 45. A centred stick gives 0.
        direction = -Mathf.Atan2(vertical, horizontal) * Mathf.Rad2Deg;
        // These are exact comparisons, so the arrow turns only on perfect diagonals. No rotation
        // is set in Start, so it keeps its scene rotation until then.
        if(direction == 45){
            arrow.transform.eulerAngles = new Vector3(0f,45f,0f);
        }
        if(direction == 135){
            arrow.transform.eulerAngles = new Vector3(0f,-45f,0f);
        }
        if(direction == -135){
            arrow.transform.eulerAngles = new Vector3(0f,225f,0f);
        }
        if(direction == -45){
            arrow.transform.eulerAngles = new Vector3(0f,135f,0f);
        }
        // hasNote is true only while a note is queued, so curNoteGo[0] below exists.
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
        // The pressed buttons are tried in order, and a colour mismatch falls through to the next
        // one. If no pressed button matches the note's colour, the press counts as wrong.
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
    /// Accepts ±45 degrees around the lane angle, wrapping at ±180.
    /// </summary>
    private bool directionRight(float dir)
    {
        // For example, lane -45 with the stick at -100 gives 55 and is rejected. A neutral stick's
        // 0 sits exactly 45 from lanes 45 and -45, so it passes.
        if( Mathf.Abs(Mathf.DeltaAngle(dir, direction)) > 45 ){
            return false;
        }
        return true;
        
    }

    private void rightNote(int noteNum)
    {
        // Every right press spawns the effect, including Bad (0), and the score is reported before
        // the front note is destroyed.
        scoreManage.hitProgress(noteNum);
        instantiatedGo = Instantiate(prefab, curNoteGo[0].transform.position, Quaternion.identity);

        Destroy(instantiatedGo, 0.5f);
        killNote();
    }

    private void wrongNote()
    {
        scoreManage.hitProgress(-1);
        killNote();
    }

    /// <summary>
    /// Takes out the front note. hasNote stays set while other notes are still queued.
    /// </summary>
    private void killNote()
    {
        // This is read before RemoveAt, so "> 1" means a note is still queued afterwards. The
        // queue must hold at least one note.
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
                // Only entering Miss adds a note to the queue. -1 makes a right press here report
                // the same value as wrongNote.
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
    /// Exits step precision back down, Perfect to 1 and Okay to 0. Leaving Bad removes the oldest
    /// queued note as a miss, whichever note's collider left.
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
