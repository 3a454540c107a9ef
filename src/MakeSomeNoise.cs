/*
 * Turns the player's three note buttons into sound, particle and mouth-animation feedback, and
 * checks each press against a queue of combinations added through setParameters. Only the entry at
 * the head of the queue is checked, and solved counts how many of its notes have been matched so
 * far. Finishing a sequence calls solved() on that entry and dequeues it, while a wrong note
 * resets progress and restores the marker colours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MakeSomeNoise : MonoBehaviour {

	private int[] combination;
	private ArrayList solvingCombination;

	/// <summary>
	/// Index of the next expected note in the head combination's lengthOfCombination; it is reset
	/// to 0 whenever an entry is finished or removed.
	/// </summary>
	private int solved;
	public AudioClip Clip1;
	public AudioClip Clip2; 
	public AudioClip Clip3; 
	public GameObject mouth1;
	public GameObject mouth2;
    public GameObject blue;
	public GameObject yellow;
    public GameObject red;
	private Vector3 particlePosition;
	/// <summary>
	/// Only index 0 receives notes; setParameters appends to the end.
	/// </summary>
	private List<Combination> combinationsToSolve = new List<Combination>();
	/// <summary>
	/// While true, notes are ignored; each setParameters call clears it.
	/// </summary>
	private bool doorDone;
	public int distance = 5;
	// Use this for initialization
	void Start () {
		solved = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameParameters.start && !GameParameters.dead && !GameParameters.pause){
			if (Input.GetKeyDown (KeyCode.H) || Input.GetButtonDown ("Fire1")) {
				if (!blue.activeInHierarchy) {
				blue.SetActive (true);
				}
				// Facing exactly 90 degrees about y, the burst spawns on the player; any other
				// heading places it one unit along +z.
				if (transform.rotation.eulerAngles.y == 90) {
					blue.transform.position = transform.position;
					
		      	} else {
					blue.transform.position = transform.position + new Vector3(0,0,1);
				}
				blue.GetComponent<ParticleSystem> ().Play ();
				
				GetComponent<AudioSource> ().PlayOneShot (Clip1);
                mouth1.GetComponent<Animator> ().SetBool ("sing1", true);
                mouth2.GetComponent<Animator>().SetBool("sing1", true);
				solveCombination (1);
				
			}
			if (Input.GetKeyDown (KeyCode.J) || Input.GetButtonDown ("Fire2")) {
				if (!yellow.activeInHierarchy) {
					yellow.SetActive (true);
				}
				if (transform.rotation.eulerAngles.y == 90) {
					yellow.transform.position = transform.position;
					
					} else {
					yellow.transform.position = transform.position + new Vector3 (0, 0, 1);
				}
				yellow.GetComponent<ParticleSystem> ().Play ();
				
				GetComponent<AudioSource> ().PlayOneShot (Clip2);
                mouth1.GetComponent<Animator> ().SetBool ("sing2", true);
                mouth2.GetComponent<Animator>().SetBool("sing2", true);
				solveCombination (2);
				
			}
			if (Input.GetKeyDown (KeyCode.K) || Input.GetButtonDown ("Fire3")) {
				if (!red.activeInHierarchy) {
					red.SetActive (true);
				}
				
				if (transform.rotation.eulerAngles.y == 90) {
					red.transform.position = transform.position;
					
					} else {
					red.transform.position = transform.position + new Vector3 (0, 0, 1);
				}
				red.GetComponent<ParticleSystem> ().Play ();
				
				GetComponent<AudioSource> ().PlayOneShot (Clip3);
                mouth1.GetComponent<Animator> ().SetBool ("sing3", true);
                mouth2.GetComponent<Animator>().SetBool("sing3", true);
				solveCombination (3);
				
			}
			
		}

	}

	public void setParameters (Combination comb){
		doorDone = false;
		combinationsToSolve.Add (comb);
	}

	/// <summary>
	/// Restores each marker of the head combination to the colour of its note: 1 blue, 2 yellow, 3
	/// red.
	/// </summary>
	void changeColor(){
		for (int i=0; i<combinationsToSolve[0].lengthOfCombination.Length; i++){
			if (combinationsToSolve[0].lengthOfCombination[i] == 1)
				((GameObject)(combinationsToSolve[0].combination[i])).renderer.material.color = Color.blue;
			if (combinationsToSolve[0].lengthOfCombination[i] == 2)
				((GameObject)(combinationsToSolve[0].combination[i])).renderer.material.color = Color.yellow;
			if (combinationsToSolve[0].lengthOfCombination[i] == 3)
				((GameObject)(combinationsToSolve[0].combination[i])).renderer.material.color = Color.red;
		}
	}

	public void RemoveCombination(GameObject hitObject){
				
		// Enemy combinations are matched by their own GameObject, others by sharing the hit
		// object's door; if several match, only the last one found is removed.
		if (hitObject.GetComponent<Combination> ().enemy == true) {
		Combination comb = null;
			foreach(Combination com in combinationsToSolve){
				
				if(com.gameObject.GetInstanceID() == hitObject.GetInstanceID()){
					comb = com;
				}
			}
				
		if(comb != null){
			combinationsToSolve.Remove(comb);
			solved = 0;
		}
				
		} else {
			
		Combination comb = null;
			foreach(Combination com in combinationsToSolve){
				if(com.door.GetInstanceID() == hitObject.GetComponent<Combination>().door.GetInstanceID()){
					comb = com;
				}
			}
			if(comb != null){
			combinationsToSolve.Remove(comb);
			solved = 0;
			}
		}
				
	}

	/// <summary>
	/// Freezes all three particle systems and stops the audio source; StartParticle resumes them
	/// with Play.
	/// </summary>
	public void PauseParticle(){
		blue.GetComponent<ParticleSystem>().Pause ();
		yellow.GetComponent<ParticleSystem>().Pause();
		red.GetComponent<ParticleSystem>().Pause();
		GetComponent<AudioSource>().Stop();
	}		

	public void StartParticle(){
		blue.GetComponent<ParticleSystem>().Play();
		yellow.GetComponent<ParticleSystem>().Play();
		red.GetComponent<ParticleSystem>().Play();
		GetComponent<AudioSource>().Play();
	}

	public void setDoorDone(bool doorDone){
		this.doorDone = doorDone;
	}

	public bool getDoorDone(){
		return doorDone;
	}

	void solveCombination(int pressedButton){
		// An enemy combination at the head swallows the press while its realEnemy is out of range,
		// e.g. 6 units away with the default distance of 5.
		if(combinationsToSolve.Count > 0 && combinationsToSolve[0].enemy && (Vector3.Distance(transform.position, combinationsToSolve[0].realEnemy.transform.position) > distance)) {
			return;
		}
		// An already done door, an empty queue or a missing marker array makes the press do
		// nothing.
		if(!doorDone && combinationsToSolve.Count > 0 && combinationsToSolve[0].combination != null){
			if(combinationsToSolve[0].lengthOfCombination[solved]==pressedButton){
				solved++;
				// Single-note combinations skip marker greying and arrow rotation.
				if(combinationsToSolve[0].lengthOfCombination.Length>1){
				((GameObject)(combinationsToSolve [0].combination [solved-1])).renderer.material.color = Color.grey;
				combinationsToSolve[0].rotateArrow(solved);
				}
				// With {1,3,2}, pressing 1, 3, 2 moves solved to 1, 2, 3; at 3 the head is
				// completed, progress is reset and the entry is dequeued.
				if(solved>combinationsToSolve[0].lengthOfCombination.Length-1){
					combinationsToSolve[0].solved ();
					solved =0;
					if(combinationsToSolve[0].lengthOfCombination.Length>1){
					combinationsToSolve[0].rotateArrow (2);
					}
					combinationsToSolve.RemoveAt (0);
					
					
				}
					
			}
			else{
				// A wrong note restarts the sequence, e.g. pressing 2 after 1 in {1,3,2} sets
				// solved back to 0.
				solved=0;
				combinationsToSolve[0].rotateArrow(solved);
				if(combinationsToSolve[0].lengthOfCombination.Length>1){
				changeColor();
				}
			}
			}	
	}
}
