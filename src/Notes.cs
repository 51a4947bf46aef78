/*
 * One travelling note. Awake picks a random colour, setDirection assigns a lane angle and turns
 * the arrow sprite, and Start caches the material, aims at the "Player" object, fixes the path and
 * skins the note by colour. Update then slides it along a straight line through the origin.
 */
using UnityEngine;

public class Notes : MonoBehaviour
{

    public float direction;
    private string[] notes = { "Green", "Blue", "Red", "Yellow" };
    public string color;
    private Transform myTarget;
    private Transform myTransform;
    public Texture[] skins = new Texture[4];
    public Sprite[] buttons = new Sprite[4];
    /// <summary>
    /// Index i pairs with the spawn position order in GameManager, so the position index passed to
    /// setDirection picks the matching angle.
    /// </summary>
    private float[] angles = { 45f, 135f, -45f, -135f };
    public int precision;
    private Material curSkin;
    private Sprite button;
    private GameObject theSprite;
    private Animator anim;
    private Vector3 spawnPoint;
    private Vector3 goal;
    private float timeAlive;
    private float journey;

    void Awake()
    {
        myTransform = this.transform;
        // Awake runs inside Instantiate, so the colour exists before the caller's setDirection and
        // before Start.
        setColor(notes[Random.Range(0, 4)]);
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        curSkin = GetComponentInChildren <SkinnedMeshRenderer>().material;
        // The goal is the spawn point mirrored through the origin in X and Z at height 0, so spawn
        // (4,1,4) gives (-4,0,-4).
        goal = new Vector3(-transform.position.x, 0, -transform.position.z);
        spawnPoint = transform.position;
        myTarget = GameObject.FindGameObjectWithTag("Player").transform;
        myTransform.LookAt(myTarget);
        setNote();
    }

    void Update()
    {
        timeAlive += Time.deltaTime;
        journey = timeAlive / 3.2f;
        // Lerp clamps journey to 1, so the note arrives after 3.2 s and then stays. At 1.6 s the
        // example is at (0,0.5,0).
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
        // newDirection must be 0 to 3. The sprite's yaw is the angle plus 90 (-135 gives 315), the
        // 90 about X lays it flat, and child 6 must exist.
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
