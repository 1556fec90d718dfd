/*
 * When a Player-tagged collider enters, activates and detaches the first child, then deactivates
 * the mine itself.
 */
using UnityEngine;

public class mine : MonoBehaviour {



	void Start () {
	
	}
	
	void Update () {

	}
	
	void OnTriggerEnter(Collider other){
		if (other.tag == "Player") {
			transform.GetChild(0).gameObject.SetActive(true);
			transform.GetChild(0).parent = null;
			gameObject.SetActive(false);
		}
	}
}
