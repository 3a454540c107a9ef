using UnityEngine;

public class EnemySpawner : MonoBehaviour {

    public GameObject enemy;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Spawns one enemy at this spawner's own position and rotation.
    /// </summary>
    public void SpawnEnemy()
    {
        Instantiate(enemy, this.transform.position, this.transform.rotation);
    }
}
