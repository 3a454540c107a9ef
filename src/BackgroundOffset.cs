/*
 * While a run is going, and not paused or over, scrolls this object's material texture sideways at
 * scrollspeed units per second.
 */
using UnityEngine;

public class BackgroundOffset : MonoBehaviour {
	private float offset;      
	public float scrollspeed = 0.05f; 
    
	// Update is called once per frame
	void Update () {
       
        if (GameParameters.start && !GameParameters.dead && !GameParameters.pause && renderer!=null)
        {
            // Takes one whole texture width off whenever the offset reaches zero, so the offset
            // stays between -1 and 0.
            if (offset >= 0)
            {
                offset--;
            }
            offset += Time.deltaTime * scrollspeed;
            
            renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0f));
        }
	}
}
