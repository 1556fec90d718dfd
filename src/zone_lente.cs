/*
 * Short-lived slowing zone that is destroyed after life seconds; a player entering gets
 * set_speed(-3, 2.5f), and leaving calls start_speed.
 */
using UnityEngine;

public class zone_lente : MonoBehaviour {

	public float life = 3f;

	void Start () {
	
	}

	void Update () {
		life -= Time.deltaTime;

		if (life < 0) {
			Destroy(this.gameObject);
		}
	}

	void OnTriggerEnter(Collider other){
		if (other.tag == "Player") {
			other.GetComponent<Avatar>().set_speed(-3, 2.5f);
		}
	}

	void OnTriggerExit(Collider other){
		if (other.tag == "Player") {
			other.GetComponent<Avatar>().start_speed();
		}
	}
}
