/*
 * Draws the title screen while inMenu is set. It shows a full-screen background, a start button
 * and a mute toggle that uses the same flag as the pause menu. A credits button toggles a
 * full-screen credits overlay. Pressing start only clears inMenu, which lets CameraMovement switch
 * to the run music and show its start prompt.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    
    public Texture2D startButton;
    public Texture2D optionsButton;
    public Texture2D MuteButton;
    public Texture2D UnmuteButton;
    private Texture2D background;
    public GUISkin startButtonStyle;
    private GUIStyle btnStyle;
    private GUIStyle creditStyle;
    private bool showCredits;
	// Use this for initialization
	void Start () {

        // Loaded once at start and used as the background of btnStyle.
        background = Resources.Load("Titlescreen/Titlescreen") as Texture2D; 
        btnStyle = new GUIStyle();
        btnStyle.stretchHeight = true;
        btnStyle.stretchWidth = true;
        btnStyle.normal.background = background;
        creditStyle = new GUIStyle();
        creditStyle.stretchHeight = true;
        creditStyle.stretchWidth = true;
        creditStyle.normal.background = Resources.Load("Titlescreen/Credits") as Texture2D;
        showCredits = false;
	}
	void OnGUI()
    {
        GUI.skin = startButtonStyle;
        if (GameParameters.inMenu)
        {
            // An empty label drawn with btnStyle stretches the title image over the whole screen.
            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, btnStyle);
            if (GUI.Button(new Rect(Screen.width/2-100, Screen.height/2-100, 200, 200), startButton))
            {
                // start stays false, so the run waits for the prompt that CameraMovement shows
                // next.
                GameParameters.inMenu = false;
            }
            if (!GameParameters.muted)
            {
                if (GUI.Button(new Rect(100, Screen.height - 200, 150, 150), MuteButton))
                {
                    // Mutes only the sources that exist now. The muted flag lets enemies spawned
                    // later mute themselves.
                    AudioSource[] sp = GameObject.FindObjectsOfType<AudioSource>();
                    foreach (AudioSource audio in sp)
                        audio.mute = true;
                    GameParameters.muted = true;
                }
            }
            else
            {
                if (GUI.Button(new Rect(100, Screen.height - 200, 150, 150), UnmuteButton))
                {
                    AudioSource[] sp = GameObject.FindObjectsOfType<AudioSource>();
                    foreach (AudioSource audio in sp)
                        audio.mute = false;
                    GameParameters.muted = false;
                }
            }
            if (GUI.Button(new Rect(250, Screen.height - 200, 150, 150), Resources.Load("Interface/Button_Credit") as Texture2D))
            {
                showCredits = !showCredits;
            }
            // The overlay is drawn after the other buttons so that it covers them. The credits
            // button is drawn again in the same place so it can still be clicked to close the
            // credits.
            if (showCredits)
            {
                GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, creditStyle);
                if (GUI.Button(new Rect(250, Screen.height - 200, 150, 150), Resources.Load("Interface/Button_Credit") as Texture2D))
                {
                    showCredits = !showCredits;
                }
            }
            
        }
    }
}
