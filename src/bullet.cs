/*
 * Projectile spawned by fire: Start launches it along its forward axis at start_speed and plays
 * the sound for its kind, and set_player records the shooter. A hunter bullet homes back to its
 * shooter once back_player has been called. Its collisions either hand the held shot back to the
 * shooter or pass the hunter role to another player, and its trigger contacts stop other players.
 */
using UnityEngine;

public class bullet : MonoBehaviour {
	public float start_speed;
	public bool hunter;
	public int moveSpeed;
	public int rotationSpeed;

	public AudioClip sound_bullet;
	public AudioClip sound_bullet_hunter;
	public AudioClip sound_bullet_back;
	public AudioClip sound_bullet_wall;
	
	private GameObject player;
	private bool back;
	
	void Start () {
		rigidbody.velocity = transform.forward * start_speed;

		if (sound_bullet != null && !hunter) {
		GetComponent<AudioSource>().PlayOneShot(sound_bullet);
				}
		if (sound_bullet_hunter != null && hunter) {
			GetComponent<AudioSource>().PlayOneShot(sound_bullet_hunter);
		}
	}
	
	void Update () {

		// A recalled hunter bullet has its physics velocity zeroed each frame, turns toward the
		// shooter by a Slerp step of rotationSpeed times the frame time, then moves forward by
		// moveSpeed; set_player must have been called first.
		if(hunter && back){
			rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);

			transform.rotation = Quaternion.Slerp(transform.rotation, 
			                                      Quaternion.LookRotation(player.transform.position - transform.position),
			                                      rotationSpeed * Time.deltaTime);
			
			transform.position += transform.forward * moveSpeed * Time.deltaTime;
		
		}
	
	}
	
	public void back_player(){
		if (sound_bullet_back != null) {
			GetComponent<AudioSource>().PlayOneShot(sound_bullet_back);
				}
		back = true; 
	}
	
	public void set_player(GameObject _player){
		player = _player;
	}
	
	void OnCollisionEnter(Collision collision){
		// Returning to the shooter shows its held la_muerte model again, so the hunter can fire
		// anew.
		if (collision.gameObject == player) {
			player.GetComponent<fire>().LaMuerteVisible(true);
			Destroy(this.gameObject);
		}else if (collision.gameObject.tag == "Player") {
			player.GetComponent<Avatar> ().IsHunter = false;
			player.renderer.material.color = Color.gray;
			player.GetComponentInChildren<Animator> ().SetBool ("Hit", true);
			player.GetComponent<fire>().StartCoroutine(player.GetComponent<fire>().Hit());

			if(collision.gameObject.GetComponent<fire>().CurrentBullet)
				Destroy(collision.gameObject.GetComponent<fire>().CurrentBullet);

			collision.gameObject.GetComponent<Avatar>().IsHunter = true;
			collision.gameObject.renderer.material.color = Color.red;
			collision.gameObject.GetComponent<fire>().LaMuerteVisible(true);

			Destroy(this.gameObject);
		} else if(collision.gameObject.tag == "wall"  && sound_bullet_wall != null) {
			GetComponent<AudioSource>().PlayOneShot(sound_bullet_wall);
		}

		// Runs on every collision and points the first child along the normal of the first
		// contact.
		transform.GetChild(0).forward = collision.contacts[0].normal;
	}

	void OnTriggerEnter(Collider other){
		// Another player touched through a trigger gets its Speed set to zero, and a wall destroys
		// the bullet without a sound.
		if (other.tag == "Player" && player != other.gameObject) {
			player.GetComponent<fire>().StartCoroutine(player.GetComponent<fire>().Hit());
			other.gameObject.GetComponent<Avatar>().Speed = 0f;

			Destroy(this.gameObject);
		}
		if (other.tag == "wall" ) {

			Destroy(this.gameObject);
		}

	}
}
