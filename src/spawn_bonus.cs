/*
 * Spawns random pickups at y 0 inside a width-by-height rectangle centred on the origin. It spawns
 * one every frequency seconds while the static nb_bonus, which bonus lowers, stays below
 * nb_bonus_max.
 */
using UnityEngine;

public class spawn_bonus : MonoBehaviour {

	public GameObject obj1;
	public GameObject obj2;
	public GameObject obj3;
	public GameObject obj4;
	public GameObject obj5;
	public GameObject obj6;

	public float width;
	public float height;
	public int nb_bonus_max;

	public static int nb_bonus;

	int result;
	float half_width;
	float half_height;
	float timer;
	public float frequency = 2;

	void Start () {
		half_width = width/2;
		half_height = height/2;

	}

	void Update () {
		// timer starts at zero, so the first pickup appears on the first frame.
		timer -= Time.deltaTime;

		if (timer <= 0 && nb_bonus < nb_bonus_max) {
			// Integer Random.Range leaves out 6, so result is 0 to 5; the tests below send 0 to
			// obj1, 1 to obj2, 2 to obj3, 3 to obj4, 4 to obj5 and 5 to obj6, each with a
			// one-in-six chance.
			result = Random.Range(0, 6);
			if (result >= 0 && result <= 0.5f) {
				Instantiate(obj1, new Vector3(Random.Range(-half_width, half_width), 0, Random.Range(-half_height, half_height)), Quaternion.identity);
			}
			if (result > 0.5f && result <= 1) {
				Instantiate(obj2, new Vector3(Random.Range(-half_width, half_width), 0, Random.Range(-half_height, half_height)), Quaternion.identity);
			}
			if (result > 1 && result <= 2) {
				Instantiate(obj3, new Vector3(Random.Range(-half_width, half_width), 0, Random.Range(-half_height, half_height)), Quaternion.identity);
			}
			if (result > 2 && result <= 3) {
				Instantiate(obj4, new Vector3(Random.Range(-half_width, half_width), 0, Random.Range(-half_height, half_height)), Quaternion.identity);
			}
			if (result > 3 && result <= 4) {
				Instantiate(obj5, new Vector3(Random.Range(-half_width, half_width), 0, Random.Range(-half_height, half_height)), Quaternion.identity);
			}
			if (result > 4 && result <= 5) {
				Instantiate(obj6, new Vector3(Random.Range(-half_width, half_width), 0, Random.Range(-half_height, half_height)), Quaternion.identity);
			}
			timer = frequency;
			// nb_bonus is static, so every spawner and every pickup share this one count.
			nb_bonus += 1;
		}
	}
}
