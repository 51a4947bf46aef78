/*
 * A note that travels toward the player. Awake draws a random colour, setDirection sets its lane
 * angle and sprite yaw, and Start reads the material, turns toward the "Player" object, fixes
 * start and goal, and applies the texture and button sprite for the colour. Update moves it in a
 * straight line across the origin.
 */
using UnityEngine;

public class NotesIxrolia : MonoBehaviour
{

    public float direction;
    private string[] notes = { "Green", "Blue", "Red", "Yellow" };
    public string color;
    private Transform myTarget;
    private Transform myTransform;
    public Texture[] skins = new Texture[4];
    /// <summary>
    /// These entries are indexed by the spawn position index, so a note placed at position i gets
    /// lane angle i.
    /// </summary>
    private float[] angles = { 45f, 135f, -45f, -135f };
    public int precision;
    private Material curSkin;
    public Sprite[] buttons = new Sprite[4];
    private Sprite button;
    private GameObject theSprite;
    private Animator anim;
    private Vector3 spawnPoint;
    private Vector3 goal;
    private float timeAlive;
    private float journey;

    void Awake()
    {
        myTransform = transform;
        // The colour is chosen in Awake, which runs during Instantiate, so it is ready before
        // setDirection and Start are called.
        setColor(notes[Random.Range(0,4)]);
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        curSkin = GetComponentInChildren <SkinnedMeshRenderer>().material;
        // The path mirrors the spawn through the origin in X and Z and ends at height 0, so spawn
        // (-3,2,5) ends at (3,0,-5).
        goal = new Vector3(-transform.position.x, 0, -transform.position.z);
        spawnPoint = transform.position;
        myTarget = GameObject.FindGameObjectWithTag("Player").transform;
        myTransform.LookAt(myTarget);
        setNote();
    }

    void Update()
    {
        timeAlive += Time.deltaTime;
        // journey reaches 1 at 3.2 s, and because Lerp clamps it the note then rests on the goal.
        // At 0.8 s it is a quarter of the way.
        journey = timeAlive / 3.2f;
        transform.position = Vector3.Lerp(spawnPoint, goal, journey);
    }

    void FixedUpdate()
    {


    }

    private void setColor(string newColor)
    {
        color = newColor;
    }

    private string getColor()
    {
        return color;
    }

    public void setDirection(int newDirection)
    {
        // Only indices 0 to 3 are valid. The flat arrow sprite, child 6, gets a yaw of the angle
        // plus 90, so 45 gives 135 and -135 gives 315.
        direction = angles[newDirection];

        switch ((int)direction)
        {
            case 45:
                theSprite = transform.GetChild(6).gameObject;
                theSprite.transform.eulerAngles = new Vector3(90f, 135f, 0f);
                break;

            case 135:
                theSprite = transform.GetChild(6).gameObject;
                theSprite.transform.eulerAngles = new Vector3(90f, 225f, 0f);
                break;

            case -45:
                theSprite = transform.GetChild(6).gameObject;
                theSprite.transform.eulerAngles = new Vector3(90f, 45f, 0f);
                break;

            case -135:
                theSprite = transform.GetChild(6).gameObject;
                theSprite.transform.eulerAngles = new Vector3(90f, 315f, 0f);
                break;
        }        
    }

    private float getDirection()
    {
        return direction;
    }


    private void setNote()
    {
        // Colour maps to texture and sprite slot Green 0, Blue 1, Red 2, Yellow 3, matching the
        // notes array.
        switch (color)
        {
            case "Green":
                curSkin.SetTexture("_MainTex", skins[0]);
                GetComponentInChildren<SpriteRenderer>().sprite = buttons[0];
                break;

            case "Blue":
                curSkin.SetTexture("_MainTex", skins[1]);
                GetComponentInChildren<SpriteRenderer>().sprite = buttons[1];
                break;

            case "Red":
                curSkin.SetTexture("_MainTex", skins[2]);
                GetComponentInChildren<SpriteRenderer>().sprite = buttons[2];
                break;

            case "Yellow":
                curSkin.SetTexture("_MainTex", skins[3]);
                GetComponentInChildren<SpriteRenderer>().sprite = buttons[3];
                break;
        }
    }

}
