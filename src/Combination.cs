/*
 * Acts as either a door lock or an enemy, depending on enemy. A door draws three random lengths
 * from 1 to 3 and colours the first three children of combinationdingens blue, yellow or red to
 * match. An enemy draws one length, hides its placeholder and spawns a bear, bee or worm for
 * lengths 1, 2 or 3. Both kinds register with the player's MakeSomeNoise, and solved() either
 * removes the enemy or hides and disables the door. While a run is going, Update moves the spawned
 * enemy by type and drops this object once the enemy's EnemyParameter asks for removal.
 */
using UnityEngine;
using System.Collections;

public class Combination : MonoBehaviour {
    
    
    /// <summary>
    /// Each entry is 1, 2 or 3: three entries for a door, one for an enemy. The values choose the
    /// colours, the enemy type and its movement.
    /// </summary>
    public int[] lengthOfCombination;
    public bool enemy;
    public  System.Collections.ArrayList combination;
    public GameObject combinationdingens;
    public GameObject door; 
    private GameObject temp;
    private float gravity = 20.0f;
    /// <summary>
    /// Flags from the last CharacterController.Move call, which IsGrounded reads on the next frame.
    /// </summary>
    private CollisionFlags collisionFlags;
    private float verticalSpeed = 0.0f;
    
    /// <summary>
    /// Timer for the bee's up-and-down cycle.
    /// </summary>
    private float flying;
    public GameObject bear;
    public GameObject bee;
    public GameObject worm;
    public GameObject realEnemy;
    public GameObject arrow;

    
	// Use this for initialization
	void Start () {
        combination = new System.Collections.ArrayList();
        if (!enemy)
        {
            lengthOfCombination = new int[3];
            
            for (int i = 0; i < lengthOfCombination.Length; i++)
            {
                // The integer overload of Random.Range excludes its maximum, so this yields 1, 2
                // or 3.
                lengthOfCombination[i] = Random.Range(1,4);
                // combinationdingens must have at least three children.
                combination.Add(combinationdingens.transform.GetChild(i).gameObject);
                if (combinationdingens.transform.GetChild(i).renderer != null)
                {
                    if (lengthOfCombination[i] == 1)
                    {
                        combinationdingens.transform.GetChild(i).renderer.material.color = Color.blue;
                    }
                    if (lengthOfCombination[i] == 2)
                    {
                        combinationdingens.transform.GetChild(i).renderer.material.color = Color.yellow;
                    }
                    if (lengthOfCombination[i] == 3)
                    {
                        combinationdingens.transform.GetChild(i).renderer.material.color = Color.red;
                    }
                }
            }
            
            GameObject.FindGameObjectWithTag("Player").GetComponent<MakeSomeNoise>().setParameters(this);
        }
        else
        {
            this.lengthOfCombination = new int[1];

            this.lengthOfCombination[0] = Random.Range(1, 4);
            // An enemy spawns only if this placeholder has a renderer. The renderer is hidden so
            // that only the spawned creature shows.
            if (renderer != null)
            {
                renderer.enabled = false;
                if (lengthOfCombination[0] == 1)
                {
                    // The bear keeps its prefab's own rotation, while the bee and the worm take
                    // this object's rotation.
                    this.realEnemy = (GameObject)GameObject.Instantiate(this.bear, this.transform.position, this.bear.transform.rotation);
                }
                if (lengthOfCombination[0] == 2)
                {
                    
                    this.realEnemy = (GameObject)GameObject.Instantiate(this.bee, transform.position, transform.rotation);
                }
                if (lengthOfCombination[0] == 3)
                {
                    
                    this.realEnemy = (GameObject)GameObject.Instantiate(this.worm, transform.position, transform.rotation);
                }
                // Mute buttons only reach sources that exist when they are pressed, so a newly
                // spawned enemy checks the shared flag itself.
                if (GameParameters.muted && realEnemy.GetComponent<AudioSource>() != null)
                {
                    realEnemy.GetComponent<AudioSource>().mute = true;
                }
            }
            GameObject.FindGameObjectWithTag("Player").GetComponent<MakeSomeNoise>().setParameters(this);
        }
    }
    public void solved()
    {
        if (enemy)
        {
            renderer.enabled = false;
            collider.enabled = false;
            DestroyImmediate(realEnemy);
            DestroyImmediate(gameObject);
        }
        else
        {
            door.renderer.enabled = false;
            door.collider.enabled = false;
            
        }
    }
	// Update is called once per frame
	void Update () {

        if (GameParameters.start && !GameParameters.dead && !GameParameters.pause && enemy)
        {
            if (realEnemy != null && realEnemy.GetComponent<EnemyParameter>().removeMe)
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<MakeSomeNoise>().RemoveCombination(this.gameObject);
                // MakeSomeNoise drops this combination first. The object itself is destroyed one
                // second later.
                Destroy(this.gameObject, 1);
            }
            if (lengthOfCombination[0] == 1)
            {

                // Bear: the vertical speed builds under gravity while airborne and resets on
                // landing, while the bear moves right at 1 unit per second.
                if (IsGrounded())
                {
                    verticalSpeed = 0;
                }
                else
                {
                    verticalSpeed -= gravity * Time.deltaTime;
                }
                Vector3 velocity = new Vector3(1, verticalSpeed, 0);
                velocity *= Time.deltaTime;
                CharacterController controller = realEnemy.GetComponent<CharacterController>();

                // The bear only moves while its controller's radius is below 1.
                if (controller.radius < 1)
                {
                    collisionFlags = controller.Move(velocity);
                }

            }
            if (lengthOfCombination[0] == 2)
            {
                // Bee: for the first second it sinks at 1 unit per second, then it rises until
                // flying passes 2 and resets. This gives a cycle of about 2 seconds.
                if (flying < 1)
                {
                    flying += Time.deltaTime;
                    verticalSpeed = -1;

                }
                else
                {
                    flying += Time.deltaTime;
                    verticalSpeed = 1;
                    if (flying > 2)
                    {
                        flying = 0;
                    }
                }

                Vector3 velocity = new Vector3(0, verticalSpeed, 0);
                velocity *= Time.deltaTime;
                CharacterController controller = realEnemy.GetComponent<CharacterController>();
                collisionFlags = controller.Move(velocity);
            }
            if (lengthOfCombination[0] == 3)
            {
                if (IsGrounded())
                {
                    verticalSpeed = 0;
                }
                else
                {
                    verticalSpeed -= gravity * Time.deltaTime;
                }
                // Worm: crawls left at 0.5 units per second under the same gravity rule as the
                // bear.
                Vector3 velocity = new Vector3(-0.5f, verticalSpeed, 0);
                velocity *= Time.deltaTime;
                CharacterController controller = realEnemy.GetComponent<CharacterController>();

                collisionFlags = controller.Move(velocity);


            }
        }
    }
    private bool IsGrounded()
    {
        return (collisionFlags & CollisionFlags.CollidedBelow) != 0;
    }
    
    public void rotateArrow(int position)
    {
        if (arrow != null)
        {
            // Points the arrow by position: 0 gives 45°, 1 gives -45° and 2 gives -135°.
            arrow.transform.eulerAngles = new Vector3(0, 0, 45 - position * 90);
        }
    }
}
