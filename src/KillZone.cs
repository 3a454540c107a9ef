/*
 * This trigger volume ends the run when the player enters it, or leaves it while still alive. It
 * sets showbutton so that CameraMovement draws the repeat button, and sets the shared speed to
 * zero. It then plays the game-over clip, sets dead to stop the other scripts' updates, and
 * switches the player's animators to the death state.
 */
using UnityEngine;

public class KillZone : MonoBehaviour {

    public AudioClip GameOver;
    /// <summary>
    /// Runs for every player entry, even when dead is already set.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        
        if (other.gameObject.tag.Equals("Player"))
        {
            
            GameParameters.showbutton = true;
            // A speed of zero also keeps CameraMovement at a standstill, because it re-reads the
            // shared speed each running frame.
            GameParameters.speed = 0;
            this.GetComponent<AudioSource>().PlayOneShot(GameOver);
            GameParameters.dead = true;
            // Clears jump before setting ded. This applies to the Animator found under the
            // player's ThirdPersonShooter and to the animators on both mouth objects.
            GameObject.FindGameObjectWithTag("Player").GetComponent<ThirdPersonShooter>().GetComponentInChildren<Animator>().SetBool("jump", false);
            GameObject.FindGameObjectWithTag("Player").GetComponent<ThirdPersonShooter>().GetComponentInChildren<Animator>().SetBool("ded", true);
            GameObject.FindGameObjectWithTag("Player").GetComponent<ThirdPersonShooter>().mouth1.GetComponent<Animator>().SetBool("ded", true);
            GameObject.FindGameObjectWithTag("Player").GetComponent<ThirdPersonShooter>().mouth2.GetComponent<Animator>().SetBool("ded", true);
            
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag.Equals("Player") && !GameParameters.dead)
        {
            // Same as entering, for a player not already dead, so the death runs only once.
            GameParameters.showbutton = true;
            GameParameters.speed = 0;
            this.GetComponent<AudioSource>().PlayOneShot(GameOver);
            GameParameters.dead = true;
            GameObject.FindGameObjectWithTag("Player").GetComponent<ThirdPersonShooter>().GetComponentInChildren<Animator>().SetBool("jump", false);
            GameObject.FindGameObjectWithTag("Player").GetComponent<ThirdPersonShooter>().GetComponentInChildren<Animator>().SetBool("ded", true);
            GameObject.FindGameObjectWithTag("Player").GetComponent<ThirdPersonShooter>().mouth1.GetComponent<Animator>().SetBool("ded", true);
            GameObject.FindGameObjectWithTag("Player").GetComponent<ThirdPersonShooter>().mouth2.GetComponent<Animator>().SetBool("ded", true);
        }
    }
}
