using UnityEngine;

/// <summary>
/// Editor helpers that act on every GameObject in the loaded scene.
/// </summary>
public class ChangePrefab : MonoBehaviour {

    public GameObject source;
    public GameObject target;

	/// <summary>
	/// Replaces every object whose name matches target with a copy of source, keeping its position
	/// and parent.
	/// </summary>
	public void Change () {
        foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
        {
            // Children of a replaced object are destroyed with it but still in the list: skip them.
            if (go != null && go.name.Equals(target.name))
            {
                GameObject copy = (GameObject)Instantiate(source, go.transform.position, source.transform.rotation);
                copy.transform.parent = go.transform.parent;
                copy.name = source.name;
                // Destroys the object and its children right away.
                DestroyImmediate(go);
            }
        }
	}
    
    public void ChangeZIndex()
    {
        foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
        {
            // Adds a random z jitter of ±0.1 to each object, so overlapping sprites do not
            // z-fight.
            go.transform.position += new Vector3(0,0,Random.Range(-0.1f, 0.1f));
        }
    }

    public void RemoveMeshCollider()
    {
        foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
        {
            if (go.GetComponent<MeshCollider>() != null)
            {
                DestroyImmediate(go.GetComponent<MeshCollider>());
            }
        }
    }

}
