/*
 * When a collider tagged Combination enters this trigger, an enemy is flagged for removal and
 * destroyed after two seconds, while a non-enemy combination is dropped from the player's queue.
 */
using UnityEngine;

public class RemoveCombination : MonoBehaviour {

	void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag.Equals("Combination")){
			if(other.gameObject.GetComponent<EnemyParameter>() != null){
				other.gameObject.GetComponent<EnemyParameter>().removeMe = true;
				Destroy(other.gameObject, 2f);
			} else if(other.gameObject.GetComponent<Combination>() != null && !other.gameObject.GetComponent<Combination>().enemy) {
				GameObject.FindGameObjectWithTag("Player").GetComponent<MakeSomeNoise>().RemoveCombination(other.gameObject);
			}
		}
	}
}
