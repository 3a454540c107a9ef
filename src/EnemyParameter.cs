/*
 * Data for each enemy. Combination polls removeMe and removes its holder once it is set.
 */
using UnityEngine;

public class EnemyParameter : MonoBehaviour {
    public bool removeMe = false;
    public Texture2D glowTexture;
    public Texture2D normalTexture;
}
