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
        object[] w = FindObjectsOfType(typeof(GameObject));

        foreach (object o in w)
        {
            GameObject go = (GameObject)o;
            // Children of a replaced object are destroyed with it but still in the list: skip them.
            if (go != null && go.name.Equals(target.name))
            {
                Object blub = Instantiate(source, go.transform.position, source.transform.rotation);
                ((GameObject)blub).transform.parent = go.transform.parent;
                blub.name = source.name;
                // Destroys the object and its children right away.
                DestroyImmediate(go);
            }
        }
	}
    
    public void ChangeZIndex()
    {
        object[] w = FindObjectsOfType(typeof(GameObject));

        foreach (object o in w)
        {
            GameObject go = (GameObject)o;
            // Adds a random z jitter of ±0.1 to each object, so overlapping sprites do not
            // z-fight.
            go.transform.position += new Vector3(0,0,Random.Range(-0.1f, 0.1f));
        }
    }

    public void RemoveMeshCollider()
    {
        object[] w = FindObjectsOfType(typeof(GameObject));

        foreach (object o in w)
        {
            GameObject go = (GameObject)o;
            if (go.GetComponent<MeshCollider>() != null)
            {
                DestroyImmediate(go.GetComponent<MeshCollider>());
            }
        }
    }

}
