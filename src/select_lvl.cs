/*
 * Level-select camera: a left click raycasts from the main camera. Objects named d or g slide this
 * object 8 units along x over lerpTime seconds, lvl-tagged objects load their level, and c clears
 * all PlayerPrefs.
 */
using UnityEngine;

public class select_lvl : MonoBehaviour {

	private Ray ray;
	private RaycastHit hit;

	private bool move = false;
	private Vector3 start;
	private Vector3 finish;
	private float lerpPosition;
	public float lerpTime = 5;
	private int test;

	void Start () {
	
	}

	void Update () {
		// Clicks are ignored while a slide is running.
		if (Input.GetMouseButtonDown(0) && move == false) {
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit)) {
				Debug.Log(test);
					if (hit.transform.name == "d") {
						move = true;
						start = transform.position;
						// The target keeps y at 1 and z at -10, whatever the current height and
						// depth.
						finish = new Vector3(transform.position.x + 8 ,1, -10);
				}
				if (hit.transform.name == "g" ) {
						move = true;
						start = transform.position;
						finish = new Vector3(transform.position.x - 8,1, -10);
				}
				if (hit.transform.tag == "lvl") {
					hit.transform.GetComponent<button_menu>().load_level();
				}
				if (hit.transform.name == "c") {
					PlayerPrefs.DeleteAll();
				}
			}
		}
		if (move == true) {
			lerpPosition += Time.deltaTime / lerpTime;
			Debug.Log("ici");
			transform.position = Vector3.Lerp(start, finish, lerpPosition);
			// Vector3.Lerp returns exactly finish once lerpPosition reaches 1, which ends the
			// slide and resets it for the next click.
			if (transform.position == finish) {
				move = false;
				lerpPosition = 0;
			}
		}
	}
}
