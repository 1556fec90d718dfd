using UnityEngine;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
	public const int MAX_ROUNDS = 6;
	public static int nbControllers = 0;
	public static int[] charactersIndex = new int[8];
	public static int nbPlayers = 8;
	public static int nbRounds = 1;
	public static int[] roundsWon = new int[8];
	public static int levelIndex = 1;
	public static bool firstGame = true;
    public static bool begin;
	public GameObject[] model_joueur;
	public List<GameObject> spawn = new List<GameObject>();
	private float timer = 4f;
    public AudioClip sound_dead;

    public GameObject start_timer;
    public Texture t3;
    public Texture t2;
    public Texture t1;
    public Texture t0;

    public void play_death()
    {
        if (sound_dead != null)
        {
            GetComponent<AudioSource>().PlayOneShot(sound_dead);
        }
    }
	// Use this for initialization
	void Start ()
	{
	    // Each Avatar's Awake runs inside Instantiate, so AVATARS is filled before the random
	    // pick. spawn and charactersIndex need at least nbPlayers entries. Without shared pads,
	    // player i + 1 chose in slot 2i; a player past the last slot keeps slot i.
	    for(int i = 0; i < nbPlayers; ++i)
		{
			int slot = PlayerPrefs.GetInt("OneGamepadForTwo") == 0 && 2 * i < charactersIndex.Length ? 2 * i : i;
			Instantiate(model_joueur[charactersIndex[slot]], spawn[i].transform.position, Quaternion.identity);
		}
		int randomPlayer = Random.Range(0, Avatar.AVATARS.Count);
		Avatar.AVATARS[randomPlayer].renderer.material.color = Color.red;
		Avatar.AVATARS[randomPlayer].IsHunter = true;
        Avatar.AVATARS[randomPlayer].GetComponent<fire>().LaMuerteVisible(true);
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (!begin)
        {
            timer -= Time.deltaTime;

            // timer starts at 4, so 3, 2 and 1 each show for a second. Truncation toward zero
            // keeps 0 on screen from 1 down to -1.
            if ((int)timer == 3)
            {
                start_timer.renderer.material.mainTexture = t3;
            }
            if ((int)timer == 2)
            {
                start_timer.renderer.material.mainTexture = t2;
            }
            if ((int)timer == 1)
            {
                start_timer.renderer.material.mainTexture = t1;
            }
            if ((int)timer == 0)
            {
                start_timer.renderer.material.mainTexture = t0;
            }
            // Play starts about 5 s after the scene loads.
            if (timer < -1)
            {
                begin = true;
                Destroy(transform.GetChild(0).gameObject);
            }
        }
	}

	/// <summary>
	/// Static state survives scene loads, so this must run between rounds. roundsWon is kept.
	/// </summary>
	public static void Reset()
	{
		Avatar.AVATARS.Clear();
		Avatar.NUMBER_AVATARS = 0;
        spawn_bonus.nb_bonus = 0;
        Game.begin = false;
	}
}
