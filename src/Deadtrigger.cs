/*
 * When a Player-tagged collider enters, marks the player dead, zeroes its rotation and calls
 * RemoveParent. Half a second later, Check deactivates that object and removes its Rigidbody.
 */
using UnityEngine;

public class Deadtrigger : MonoBehaviour {

	public GameObject obj;
	private GameObject player;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		

	}
	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Collider>().tag=="Player"){
			Player.dead=true;
			other.transform.eulerAngles=new Vector3(0,0,0);
			// Stored so the delayed Check knows which object to hide.
			player=other.gameObject;
			Invoke("Check",0.5f);
			Player.dead=true;
			Player.instance.alreadyremoved=false;
			Player.instance.RemoveParent();


		}
	}
	void Check(){
		player.gameObject.SetActive (false);
		Destroy(player.gameObject.GetComponent<Rigidbody>());
	}
}
