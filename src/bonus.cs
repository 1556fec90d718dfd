/*
 * Pickup that, when a Player-tagged collider enters its trigger, applies one effect chosen by its
 * flags to that Avatar or to every Avatar, then hides itself and is destroyed after a delay.
 */
using UnityEngine;

public class bonus : MonoBehaviour {

	public bool add_time, take_time, add_speed, immunite, mine, take_time_for_all;
	public int nb_add_time = 1;
	public int nb_take_time = 1;
	public int nb_speed = 1;
	public float cooldown = 2f;
	public float duree_immunite = 2f;
	public GameObject go_mine;
	public AudioClip sound_take_bonus;
	public float time_all = 1f;

	
	float timer;
	
	void Start () {
	}
	
	void Update () {
		// After a pickup, the hidden object lives on for the rest of timer, for the sound.
		if (timer > 0) {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				Destroy(this.gameObject);
			}
		}
	}

	void OnTriggerEnter(Collider other){
		if (other.tag == "Player") {
			if(sound_take_bonus != null){
				GetComponent<AudioSource>().PlayOneShot(sound_take_bonus);
			}
				// Flags are tested in this order, so only the first true one applies; with none
				// set, the pickup is still used up.
				if(add_time){
					other.GetComponent<Avatar>().set_time(nb_add_time);
				}else if(take_time){
					other.GetComponent<Avatar>().set_time(-nb_take_time);
				}else if(add_speed){
					other.GetComponent<Avatar>().set_speed(nb_speed,cooldown);
				}else if(immunite){
					other.GetComponent<Avatar>().active_bouclier(duree_immunite);
				}else if(this.mine){
					other.GetComponent<Avatar>().put_mine();
				}else if (take_time_for_all){
				// Goes through the static Avatar.AVATARS list, so every avatar loses time_all, the
				// one that picked this up included.
				for(int i = 0;i < Avatar.AVATARS.Count;i++){
						Avatar.AVATARS[i].set_time(-time_all);
						Debug.Log(i);
					}
				}

				// Update destroys the object two seconds later; hiding the renderer and collider
				// first stops a second pickup in that time.
				timer = 2f;
				renderer.enabled = false;
				GetComponent<BoxCollider>().enabled = false;

		}

		timer -= Time.deltaTime;
		// Lowers the shared count so that spawn_bonus.Update can spawn another pickup.
		spawn_bonus.nb_bonus -= 1;

		if (timer <= 0) {
			Destroy(this.gameObject);
		}
	}
}
