/*
 * Reads the per-piece on/off flags set in the inspector and turns them into a list of the allowed
 * piece indices. At start it passes that list to the CameraMovement on the main camera's parent,
 * which uses it to choose level pieces.
 */
using UnityEngine;

public class AllowedLevelparts : MonoBehaviour {
    public bool[] parts = {true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true};
    public string allowedfollowingParts;
    private int[] allowedIndices;
    
	// Use this for initialization
	void Start () {
        int counter =0;
        for(int i=0;i<parts.Length;i++){
            if (parts[i])
            {
                counter++;
            }
        }
        // Two passes over the flags: the first counts the true entries to size the array, and the
        // second fills it. For example, flags {true,false,true} give {0,2}.
        allowedIndices = new int[counter];
        counter = 0;
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i])
            {
                allowedIndices[counter] = i;
                counter++;
            }
        }
        
        if (allowedIndices.Length > 0)
        {
            Camera.main.transform.parent.GetComponent<CameraMovement>().setAllowedNumbers(allowedIndices);
        }
	}
}
