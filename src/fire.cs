/*
 * Shooting for one avatar: it reads the fire button for the avatar's gamepad or keyboard slot and
 * spawns a hunter bullet or a hunted bullet at spawn. Awake builds la_muerte, an inert copy of the
 * hunter bullet parented to the avatar. The copy is shown while the hunter holds its shot and
 * hidden while the bullet flies. bullet calls LaMuerteVisible and Hit when it returns or hits
 * someone.
 */
using UnityEngine;
using System.Collections;

public class fire : MonoBehaviour {

	private Animator animator;
	private Avatar avatar;

	public GameObject bullet_hunter;
	public GameObject bullet_hunted;
	public GameObject spawn;
	public float cooldown = 3f;

	[SerializeField] private GameObject spawnMuerte;

	private GameObject current_bullet;
	private GameObject la_muerte;
	private float timer;

	void Awake()
	{
		// This is built in Awake, before any Start, so la_muerte exists before a bullet can call
		// LaMuerteVisible.
		la_muerte = Instantiate(bullet_hunter, spawnMuerte.transform.position, transform.rotation) as GameObject;
		la_muerte.transform.parent = this.transform;

		//Corrections la_muerte
		la_muerte.collider.enabled = false;
		// Removing the rigidbody, the collider and the bullet script keeps the copy from moving,
		// colliding or homing, so only its renderers are left.
		Destroy(la_muerte.rigidbody);
		Destroy(la_muerte.collider);
		la_muerte.transform.GetChild(0).GetComponentInChildren<TrailRenderer>().enabled = false;
		la_muerte.GetComponent<bullet>().enabled = false;
		LaMuerteVisible(false);
	}

	void Start () {
		animator = GetComponentInChildren<Animator>();
		avatar = GetComponent<Avatar>();
	}

	void Update () {
		if (Game.begin) {
			bool firePressed = false;
			// A NoPlayerInput other than -1 selects a button name such as Fire_P2; otherwise only
			// players 1 and 2 have keyboard fire buttons.
			if(avatar.NoPlayerInput != -1){
				if (Input.GetButtonDown ("Fire_P" + avatar.NoPlayerInput.ToString ())) {
					firePressed = true;
				}
			} else if(avatar.NoPlayer == 1 || avatar.NoPlayer == 2){
				if(Input.GetButtonDown("Fire_Keyboard_P" + avatar.NoPlayer.ToString())){
					firePressed = true;
				}
			}

			if (timer >= 0)
				timer -= Time.deltaTime;

			if(firePressed){
				if(avatar.IsHunter){
					// A hunter has one bullet at a time: the first press fires it and a later
					// press recalls it.
					if(current_bullet == null){
						current_bullet = Instantiate(bullet_hunter, spawn.transform.position, transform.rotation) as GameObject;
						current_bullet.GetComponent<bullet>().set_player(gameObject);
						LaMuerteVisible(false);
					}else{
						current_bullet.GetComponent<bullet>().back_player();
					}
				}else if(timer <= 0 && !avatar.IsHunter){		//Récupérés le temps du cooldown
					timer = cooldown;
					current_bullet = Instantiate(bullet_hunted, spawn.transform.position, transform.rotation) as GameObject;
					current_bullet.GetComponent<bullet>().set_player(gameObject);
				}
		
				animator.SetBool("Shoot", true);
			}else{
				animator.SetBool("Shoot", false);
			}
		}
	}

	public GameObject CurrentBullet {
		get {
			return current_bullet;
		}
		set {
			current_bullet = value;
		}
	}

	public GameObject LaMuerte {
		get {
			return la_muerte;
		}
	}

	public void LaMuerteVisible(bool isVisible)
	{
		ChangeRendererVisibilityRecursive(la_muerte.transform, isVisible);
	}

	/// <summary>
	/// Only goes deeper when the transform has children; GetComponentsInChildren already returns
	/// deeper renderers, and the recursion visits them again. Trail renderers keep their state.
	/// </summary>
	private void ChangeRendererVisibilityRecursive(Transform transformToCheck, bool isVisible)
	{
		if (transformToCheck.childCount > 0)
		{
			Renderer[] rendererList = transformToCheck.GetComponentsInChildren<Renderer>();
			for(int i = 0; i < rendererList.Length; ++i)
			{
				if (!(rendererList[i] is TrailRenderer))
					rendererList[i].enabled = isVisible;

				ChangeRendererVisibilityRecursive(rendererList[i].transform, isVisible);
			}
		}
	}

	// Lancer l'animation au hit
	public IEnumerator Hit() {
		// Hit stays true through three end-of-frame waits before it is cleared.
		animator.SetBool("Hit", true);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		animator.SetBool("Hit", false);
	}
}
