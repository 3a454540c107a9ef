/*
 * Makes this object's light flicker by alternately dimming and brightening it.
 */
using UnityEngine;

public class FlickeringLight : MonoBehaviour {
	private float switcher;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        switcher += Time.deltaTime;
        // Setting switcher to 2 or -0.25 makes each branch fire about 0.25 s after the other. The
        // light dims to a random value from 0.6 up to the current intensity, then brightens to a
        // random value up to 1.0.
        if (switcher > 0 && switcher < 1)
        {
            GetComponent<Light>().intensity = Random.Range(0.6f,GetComponent<Light>().intensity);
            switcher = 2;
        }
        else {
            if (switcher > 2.25f && switcher < 3)
            {
                GetComponent<Light>().intensity = Random.Range(GetComponent<Light>().intensity, 1.0f);
                switcher = -0.25f;
            }
        
        
        }

	}
}
