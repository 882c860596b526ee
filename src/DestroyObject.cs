using UnityEngine;
public class DestroyObject : MonoBehaviour {

	// Use this for initialization
	public float time;
	void Start () {
		// Removes this object `time` seconds after it starts. A time of 0 removes it at the end of
		// the current frame.
		Destroy(gameObject,time);
	}
	
}
