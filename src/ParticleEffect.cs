using UnityEngine;

public class ParticleEffect : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Removes the parent object, not just this one; meant to be called from an animation event.
    /// </summary>
    public void Destroy()
    {
        Destroy(gameObject.transform.parent.gameObject);
    }
}
