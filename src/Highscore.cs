/*
 * Tracks the furthest x the player reaches in the run and shows it beside the stored record. When
 * the record is beaten, it saves the new value to PlayerPrefs under "record". At start it loads
 * the saved record and places recordFlag at that x, unless the record rounds to zero.
 */
using UnityEngine;
public class Highscore : MonoBehaviour {
    private float distanceMoved;
    private Vector3 furthestPosition;
    public GameObject recordFlag;
    public float speed = 2;
    private string record = string.Empty;
    private GUIStyle btnStyle;
    private string meter="0.00";
    public GUISkin skinStyle;
    private GUIStyle mystyle = new GUIStyle ();
    public Color mycolor;
	
    // Use this for initialization
    void Start () {

        btnStyle = new GUIStyle();
        btnStyle.stretchHeight = true;
        btnStyle.stretchWidth = true;
        btnStyle.normal.background = Resources.Load("Interface/Highscore Screen") as Texture2D;
        mystyle.font = Resources.Load("9629") as Font;
        mystyle.fontSize = 28;
        furthestPosition = GameObject.FindGameObjectWithTag("Player").transform.position;
        // Clears the death flag on scene load, so a reloaded run starts alive.
        GameParameters.dead = false;
        if (PlayerPrefs.HasKey("record"))
        {
            GameParameters.Record = PlayerPrefs.GetFloat("record");
        }
        record = GameParameters.Record.ToString("f1");
        // The comparison uses formatted text, so any record that rounds to 0.0 places no flag.
        if (!record.Equals(0f.ToString("f1")))
        {
            // Parses the string just produced, in the same culture, so the flag stands at the
            // rounded record.
            GameObject.Instantiate(recordFlag, new Vector3(float.Parse(record),-0.5f,-1),Quaternion.Euler(0,0,180));
        }
	}
	
	// Update is called once per frame
	void Update () {
        mystyle.normal.textColor = mycolor;

        if (GameParameters.start && !GameParameters.dead && !GameParameters.pause)
        {
            // Only forward progress counts, so walking back never lowers the shown distance.
            if (this.furthestPosition.x < GameObject.FindGameObjectWithTag("Player").transform.position.x)
            {
                this.furthestPosition = GameObject.FindGameObjectWithTag("Player").transform.position;
            }

            this.meter = this.furthestPosition.x.ToString("f1");

            // The record is written on every frame that it grows, not only when the run ends.
            if (this.furthestPosition.x > GameParameters.Record)
            {
                GameParameters.Record = this.furthestPosition.x;
                PlayerPrefs.SetFloat("record", GameParameters.Record);
            }

            distanceMoved += Time.deltaTime * speed;
        }
	}
    void OnGUI () {
        // Until the run starts, nothing is drawn, and meter keeps its initial text.
        if (GameParameters.start)
        {
            GUI.Box(new Rect(40, 20, 430, 160), string.Empty, btnStyle);

            GUI.Label(new Rect(100, 60, 200, 50), "Highscore: " + meter + "\n    Record: " + record, mystyle);
        }
    }
}
