/*
 * Shows a "NEW HIGHSCORE" banner once the player enters this trigger. Start builds the background
 * and text styles, the trigger sets the flag, and OnGUI then draws the box and label on every GUI
 * pass.
 */
using UnityEngine;

public class newRecord : MonoBehaviour {

	private bool record;
	GUIStyle btnStyle;
	GUIStyle mystyle;
	public Color mycolor;

	// Use this for initialization
	void Start () {
		record = false;
		btnStyle = new GUIStyle ();
		btnStyle.stretchHeight = true;
		btnStyle.stretchWidth = true;
		btnStyle.normal.background = Resources.Load ("Interface/Highscore Screen")as Texture2D;

		mystyle = new GUIStyle ();
		mystyle.font = Resources.Load ("9629")as Font;
		mystyle.fontSize = 20;
		mystyle.normal.textColor = mycolor;
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag.Equals ("Player")) {
						record = true;
				}
	}

	void OnGUI(){
		if (record) {
			GUI.Box (new Rect (80, 170, 330, 60), string.Empty, btnStyle);
			// The label sits 50 pixels right and 15 down inside the 330 by 60 box.
			GUI.Label (new Rect((80+50), (170+15), 200, 60), "NEW HIGHSCORE", mystyle);
		}
	}
}
