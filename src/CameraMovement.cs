/*
 * Moves the camera rig right at the shared game speed and raises difficulty and speed with
 * distance. Builds the level by spawning a random allowed background piece ahead at set distances
 * and removing old ones. Switches music between the menu clip and the two run clips, and draws the
 * start prompt and the repeat, pause, return and mute buttons. AllowedLevelparts supplies the
 * allowed indices through setAllowedNumbers. Each levelpiece resets distanceMoved when it is
 * created.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraMovement : MonoBehaviour {
    /// <summary>
    /// Seeded from the shared speed when the object is created, then re-read from GameParameters
    /// every running frame.
    /// </summary>
    private float speed = GameParameters.speed;
    private bool firstElement = true;
    /// <summary>
    /// The first piece comes after 3 units; after that, moveDistance becomes 30.
    /// </summary>
    private int moveDistance = 3;
    public int numberOfDoors;
    private float distanceMoved;
    public GameObject[] background;
    private List<levelpiece> Levellist;
    public int countlevel;
    /// <summary>
    /// Index into Levellist of the piece to remove. It is not set back to -1 after a removal.
    /// </summary>
    public int deletelevel=-1;
    private float difficultymarker;
    private int pieceIndex;
    public GUISkin skinStyle;
    public AudioClip menu;
    public AudioClip background1;
    public AudioClip background2;
    private AudioSource source;
    public GameObject[] spawner;
    private bool stopmenu = true;
    private GUIStyle mystyle = new GUIStyle ();
    /// <summary>
    /// Until setAllowedNumbers replaces it, this array holds 28 zeros, so only piece 0 can be
    /// chosen.
    /// </summary>
    private int[] allowedParts = new int[28];
    
	// Use this for initialization
	void Start () {
        source = this.GetComponent<AudioSource>();
        mystyle.font = Resources.Load("9629") as Font;
        mystyle.fontSize = 41;
        mystyle.normal.textColor = Color.grey;
        Levellist = new List<levelpiece>();
	}
	
	// Update is called once per frame
	void Update () {

        if (GameParameters.inMenu)
        {
            if (menu != null && GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().clip = menu;
                if (!GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().Play();
                }
            }
        }
        else 
        { 
        if(GetComponent<AudioSource>()!=null && background1!=null && background2!=null)
        {
          // The first frame outside the menu stops the menu clip and plays background1 once. When
          // background1 ends, background2 takes over and loops.
          if (stopmenu)
          {
                  source.Stop();
                  stopmenu = false;
                  source.loop = false;
                  source.clip = background1;
                  source.Play();
          }
          if (!source.isPlaying) {
                  
                  source.Stop();
                  
                  source.clip = background2;
                  source.loop = true;
                  source.Play();
                    }
        }
        }
        if (GameParameters.start && !GameParameters.dead && !GameParameters.pause)
        {
            speed = GameParameters.speed;
            transform.position += new Vector3(Time.deltaTime * speed, 0, 0);
            distanceMoved += Time.deltaTime * speed;
            difficultymarker += Time.deltaTime * speed;
            // Difficulty starts at 3, which gives a step of 0, so the else branch raises it to 4
            // on the first running frame. After that, the step is 2.5 at difficulty 4, and each
            // further raise needs 100 × step units: 250 units to reach 5, then 500 to reach 6.
            // Each raise also adds 1 to the shared speed.
            float difficultyStep = 2.5f*(GameParameters.diffculty - 3);

            if (difficultyStep > 0)
            {
                
                if (difficultymarker > (100*difficultyStep))
                {
                    GameParameters.diffculty++;
                    GameParameters.speed++;
                    difficultymarker = 0;
                }
            }
            else
            {
                GameParameters.diffculty++;
            }
            
            
        
        if (distanceMoved > moveDistance)
        {
            // After the first spawn, pieces follow every 30 units, because the levelpiece
            // constructor keeps only the fractional part of distanceMoved.
            if (firstElement)
            {
                firstElement = false;
                moveDistance = 30;
            }
            countlevel++;
            pieceIndex = RandomNumber(allowedParts);
            levelpiece l = new levelpiece(this, background[pieceIndex], countlevel);
            
          
            
            Levellist.Add(l);
            // Pieces with an index above numberOfDoors also make an enemy appear at a spawner
            // picked at random.
            if(pieceIndex > numberOfDoors){
                int spawnerIndex = Random.Range(0,spawner.Length);
                Debug.Log(spawnerIndex);
                spawner[spawnerIndex].GetComponent<EnemySpawner>().SpawnEnemy();
            }
            // Finds the last piece whose count is more than two below countlevel. If none matches,
            // deletelevel keeps its previous value.
            for (int i = 0; i < Levellist.Count; i++)
            {
                if (Levellist[i].getcount() < countlevel - 2)
                {
                    
                    deletelevel = i;
                }
            }
            // Removes at most one piece per spawn. It then lowers countlevel, so the counts of new
            // pieces stay close to those of the pieces still listed.
            if (deletelevel >= 0)
            {
                Levellist[deletelevel].deletelevelpiece();
                Levellist.RemoveAt(deletelevel);
                countlevel--;
            }
        }
        }
	}
    void OnGUI() {
        GUI.skin = skinStyle;
        // The start prompt appears once the menu is left and before the run starts.
        if (!GameParameters.start && !GameParameters.inMenu)
        {
            GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height / 2 + 50, 400, 100), Resources.Load("Interface/PressA") as Texture2D);
        }
        // After a death, showbutton is set and this button appears. resetParameters leaves inMenu
        // false, so the reloaded scene skips the menu and waits at the start prompt.
        if (GameParameters.showbutton && GUI.Button(new Rect(Screen.width/2-100, Screen.height/2-100, 200, 200), (Texture2D)Resources.Load("Interface/Button_Repeat")))
        {
            GameParameters.resetParameters();
            Application.LoadLevel("Testlevel");

        }
        if (!GameParameters.inMenu && !GameParameters.dead && GameParameters.start)
        {
            if (GUI.Button(new Rect(Screen.width - 105, 5, 100, 100), (Texture2D)Resources.Load("Interface/Button_Pause")))
            {
                // Toggles the shared pause flag and calls the player's animation and particle
                // methods for the new state.
                if (GameParameters.pause)
                {
                    GameParameters.pause = false;
                    GameObject.FindGameObjectWithTag("Player").GetComponent<ThirdPersonShooter>().PauseAnimations();
                    GameObject.FindGameObjectWithTag("Player").GetComponent<MakeSomeNoise>().StartParticle();
                }
                else
                {
                    GameParameters.pause = true;
                    GameObject.FindGameObjectWithTag("Player").GetComponent<ThirdPersonShooter>().StartAnimations();
                    GameObject.FindGameObjectWithTag("Player").GetComponent<MakeSomeNoise>().PauseParticle();
                }
            }
            if (GameParameters.pause)
            {
                if (GUI.Button(new Rect(Screen.width - 305, 5, 100, 100), Resources.Load("Interface/Button_Return") as Texture2D))
                {
                    // inMenu and pause are set here because resetParameters does not touch them.
                    // This makes the reloaded scene open on the menu without being paused.
                    GameParameters.resetParameters();
                    GameParameters.inMenu = true;
                    GameParameters.pause = false;
                    Application.LoadLevel("Testlevel");
                }
                if (!GameParameters.muted)
                {
                    if (GUI.Button(new Rect(Screen.width - 205, 5, 100, 100), Resources.Load("Interface/Button_Music") as Texture2D))
                    {
                        // Only audio sources present now are muted. The muted flag lets sources
                        // created later, such as enemy sounds in Combination, mute themselves.
                        AudioSource[] sp = GameObject.FindObjectsOfType<AudioSource>();
                        foreach (AudioSource audio in sp)
                            audio.mute = true;
                        GameParameters.muted = true;
                    }
                }
                else
                {
                    if (GUI.Button(new Rect(Screen.width - 205, 5, 100, 100), Resources.Load("Interface/Button_Music_Off") as Texture2D))
                    {
                        AudioSource[] sp = GameObject.FindObjectsOfType<AudioSource>();
                        foreach (AudioSource audio in sp)
                            audio.mute = false;
                        GameParameters.muted = false;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Rejection sampling. It draws a uniform index over background and repeats until the index is
    /// in allowedNumbers, so each allowed index below background.Length is equally likely. It needs
    /// at least one such index to return.
    /// </summary>
    private int RandomNumber(int[] allowedNumbers)
    {
        bool found = false;
        int number=-1;
        while (!found)
        {
            number = Random.Range(0, background.Length);
            for(int i=0; i < allowedNumbers.Length; i++)
            {
                if (number == allowedNumbers[i])
                {
                    found = true;
                }
            }
        }
        return number;
    }
    /// <summary>
    /// Stores the caller's array as is. AllowedLevelparts calls this from its Start.
    /// </summary>
    public void setAllowedNumbers(int[] numbers)
    {
        allowedParts = numbers;
    }
    /// <summary>
    /// Wraps one spawned background instance together with count, the spawn number it got from
    /// countlevel.
    /// </summary>
    public class levelpiece
    {
        public int count;
        private GameObject newbackground;
       
        public levelpiece(CameraMovement camera, GameObject o, int i)
        {
            count = i;
            // Places the piece 28 units ahead of the floored camera x, at y -2 and z 0. Its
            // rotation is then zeroed, whatever the camera's rotation is.
            int x = (int)Mathf.Floor(camera.transform.position.x);
            Vector3 vec = new Vector3(x + 28, -2, 0);
            newbackground = (GameObject)GameObject.Instantiate(o, vec, camera.transform.rotation);
            newbackground.transform.rotation = Quaternion.Euler(0, 0, 0);
            // Keeps only the fraction of the distance moved, so 30.4 becomes 0.4 and the next
            // piece follows about 30 units later.
            camera.distanceMoved = camera.distanceMoved - Mathf.Floor(camera.distanceMoved);
        }
        public void deletelevelpiece()
        {
            // GetComponentsInChildren also returns the root, so every descendant is destroyed
            // along with the root.
            foreach (Transform child in newbackground.GetComponentsInChildren<Transform>())
            {
                GameObject.Destroy(child.gameObject);
            }
            GameObject.Destroy(newbackground);
        }
        public int getcount()
        {
            return count;
        }
    }
    
}
