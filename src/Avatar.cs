/*
 * Runs one player character: it reads that player's gamepad or keyboard axes, moves and turns the
 * character, and keeps a countdown that drains only while the character is the hunter. Each
 * instance adds itself to the static AVATARS list in Awake, and its place in that order sets its
 * player number and input slot. When a hunter's countdown drops below zero, Die passes the hunter
 * role to another avatar, picked at random and weighted by remaining time. Once only one avatar is
 * left alive, Die credits that avatar's round win and loads the end-of-round scene. The public
 * set_ methods and active_bouclier change the timer, speed and shield from outside.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Avatar : MonoBehaviour
{
    /// <summary>
    /// Avatars are added in creation order, so list index i is player i+1; Game.Reset clears the
    /// list and the counter together.
    /// </summary>
    public static List<Avatar> AVATARS = new List<Avatar>();
    public static int NUMBER_AVATARS = 0;
    public const float START_TIMER = 10.0f;

    private Animator animator;
    private CharacterController characterController;
    private float currentVelocityMovement;
    private float currentVelocityRotation;
    private bool isHunter;
    [SerializeField]
    private float accelerationTime = 0.1f;
    private Vector3 lastMovement;
    [SerializeField]
    private float maxSpeed = 5.0f;
    [SerializeField]
    private float maxSpeedRotation = 100.0f;
    private int noPlayer;
    private int noPlayerInput;
    [SerializeField]
    private float smoothTimeRotation = 0.25f;
    private float speed;
    private float speedRotation;
    /// <summary>
    /// Seconds left, shown truncated above the avatar; Die is called once it goes below zero.
    /// </summary>
    private float timer;
    public GameObject text;
    public GameObject bouclier;
    public GameObject mine;
    public GameObject spawn_mine;
    private TextMesh textmesh;
    /// <summary>
    /// Base top speed, captured in Start and restored when a timed boost ends.
    /// </summary>
    private float start_max_speed;
    /// <summary>
    /// Time left on a timed speed change; cooldown_active makes Update restore maxSpeed only once
    /// when it runs out.
    /// </summary>
    private float cooldown_speed;
    private bool cooldown_active;
    private float cooldown_bouclier;
    /// <summary>
    /// Grace time after becoming hunter before the timer drains; the IsHunter setter resets it to
    /// 1.
    /// </summary>
    private float firstseconde = 1.0f;
    public AudioClip sound_new_hunter;
    /// <summary>
    /// False until this avatar first becomes hunter, so that first grant plays no sound.
    /// </summary>
    private bool first_new_hunter = false;
    public AudioClip sound_3s;
    public AudioSource source_3s;
    /// <summary>
    /// One flag per warning beep at 3, 2 and 1 seconds, so each beep plays once.
    /// </summary>
    private bool b3s = false;
    private bool b2s = false;
    private bool b1s = false;
    public Game game;
    private bool dead = false;

    public void set_time(float add_time)
    {
        // Capped at START_TIMER: 8 + 5 gives 10.
        timer += add_time;
        if (timer > START_TIMER)
	    {
			timer = START_TIMER;
		}
    }

    public void set_speed(float add_speed, float cooldown)
    {
        // The new top speed replaces any earlier boost (base plus add_speed), while the duration
        // adds to the time still left.
        maxSpeed = start_max_speed + add_speed;
        // Resetting speed makes FixedUpdate's SmoothDamp ramp up again from 0.
        speed = 0;
        cooldown_speed += cooldown;
    }

    public void active_bouclier(float cooldown)
    {
        bouclier.SetActive(true);
        // Replaces any remaining shield time; Update hides the shield when it reaches zero.
        cooldown_bouclier = cooldown;
    }

    public void set_speed(float add_speed)
    {
        // Cumulative and untimed; only start_speed or the end of an active timed boost sets it
        // back.
        maxSpeed += add_speed;
        speed = 0;
    }

    public void start_speed()
    {
        maxSpeed = start_max_speed;
    }

    public int get_noplayer()
    {
        return noPlayer;
    }

    public void put_mine()
    {
        Instantiate(mine, spawn_mine.transform.position, spawn_mine.transform.rotation);
    }

    void Start()
    {
        textmesh = text.GetComponent<TextMesh>();
        textmesh.text = "10";
        // Read here, after serialized values are applied.
        start_max_speed = maxSpeed;

        // Needs a GameObject named Main that carries Game; Die uses it for the death sound.
        game = GameObject.Find("Main").GetComponent<Game>();
    }

    void Awake()
    {
        characterController = GetComponent<CharacterController>();
        isHunter = false;
        lastMovement = Vector3.zero;
        // Counts avatars created before this one, so the first is 1; this relies on Game.Reset
        // zeroing NUMBER_AVATARS.
        noPlayer = NUMBER_AVATARS + 1;
        noPlayerInput = noPlayer;
        // Mode avec clavier
        if(PlayerPrefs.GetInt("UseKeyboard") == 1)
        {
            if(noPlayer > 2)
            {
                // With the keyboard on, players 1 and 2 take the keyboard (-1) and later players
                // move down two gamepad slots, so player 3 reads slot 1.
                noPlayerInput = noPlayer - 2;
            }
            else
            {
                noPlayerInput = -1;
            }
        }
        // Mode avec une manette commandant deux joueurs
        if(PlayerPrefs.GetInt("OneGamepadForTwo") == 0)
        {
            // Applied after the keyboard mapping, for every player except player 1. Player n
            // reads slot 2n-1, so player 2 gets 3 and player 3 gets 5; with the keyboard this
            // moves down two slots, as above, so player 2 gets 1 and player 3 gets 3.
            if(noPlayer > 1)
            {
                noPlayerInput = noPlayer + (noPlayer - 1);
                if(PlayerPrefs.GetInt("UseKeyboard") == 1)
                {
                    noPlayerInput -= 2;
                }
            }
        }
        ++NUMBER_AVATARS;
        AVATARS.Add(this);
        speedRotation = 0.0f;
        timer = START_TIMER;
        animator = GetComponentInChildren<Animator>();
    }

    void Update()
    {
        // The timer text is a separate object that follows the avatar.
        text.transform.position = transform.position;

        // Rotation fluide du joueur
        if (lastMovement.sqrMagnitude > 0.001f)
	    {
		    // Turn speed eases up to maxSpeedRotation degrees per second while moving and back to
		    // 0 when idle.
		    speedRotation = Mathf.SmoothDamp(speedRotation, maxSpeedRotation, ref currentVelocityRotation, smoothTimeRotation);
		    transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(lastMovement, Vector3.up), speedRotation * Time.deltaTime);
	    }
	    else
	    {
		    speedRotation = Mathf.SmoothDamp(speedRotation, 0.0f, ref currentVelocityRotation, smoothTimeRotation);
	    }

        if (Game.begin)
        {

            if(firstseconde > 0.0f)
            {
                firstseconde -= Time.deltaTime;
            }
            else if (isHunter)
            {
                timer -= Time.deltaTime;
            }
            
            // Only one of the three branches runs per frame, and each flag stops its beep from
            // repeating.
            if (timer <= 1)
            {
                if (sound_new_hunter != null && b1s == false)
                {
                    source_3s.PlayOneShot(sound_3s);
                    b1s = true;
                }
            }
            else if(timer <= 2f)
            {
                if (sound_new_hunter != null && b2s == false)
                {
                    source_3s.PlayOneShot(sound_3s);
                    b2s = true;
                }
            }
            else if(timer <= 3f)
            {
                if (sound_new_hunter != null && b3s == false)
                {
                    source_3s.PlayOneShot(sound_3s);
                    b3s = true;
                }
            }

            // Die sets timer to 0 and clears isHunter, so this does not fire twice for one avatar.
            if(timer < 0)
            {
                Die();
            }

            // Changement temporaire de vitesse de déplacemen
            if (cooldown_speed > 0)
            {
                
                cooldown_speed -= Time.deltaTime;
                cooldown_active = true;
            }
            else if(cooldown_active)
            {
                maxSpeed = start_max_speed;
                cooldown_active = false;
            }

            // Bouclier non infini
            if(cooldown_bouclier > 0)
            {
                cooldown_bouclier -= Time.deltaTime;
            }
            else
            {
                bouclier.SetActive(false);
            }

            // The cast truncates: 9.7 shows as 9, and -0.3 shows as 0.
            textmesh.text = ((int)timer).ToString();

            if (isHunter)
            {
                // Text size pulses between 0.08 and 0.28, with a full cycle every 0.8 s.
                textmesh.characterSize = (Mathf.PingPong(Time.time / 2f, 0.2f) + 0.08f);
            }
            else
            {
                textmesh.characterSize = 0.08f;
            }
        }
    }

    void FixedUpdate()
    {
        // Récupération du forward et du right de la caméra pour appliquer les mouvements joystick dans la bonne direction en fonction de la position de la caméra
        Vector3 cameraForward = Camera.main.transform.forward;
        // Flattened onto the ground plane, so a tilted camera still gives horizontal directions.
        cameraForward.y = 0.0f;
        cameraForward.Normalize();
        Vector3 cameraRight = Camera.main.transform.right;
        cameraRight.y = 0.0f;
        cameraRight.Normalize();

        Vector3 movement = Vector3.zero;
        // Mode manette
        if(noPlayerInput != -1)
        {
            if (Mathf.Abs(Input.GetAxisRaw("Horizontal_P" + noPlayerInput)) > 0.0f || Mathf.Abs(Input.GetAxisRaw("Vertical_P" + noPlayerInput)) > 0.0f)
            {
                // Only the camera right's x and forward's z are used, so the input moves along
                // world X and Z, scaled or flipped by the camera's facing.
                movement = new Vector3(Input.GetAxis("Horizontal_P" + noPlayerInput) * cameraRight.x, 0.0f, Input.GetAxis("Vertical_P" + noPlayerInput) * cameraForward.z);
            }
        }
        // Mode clavier
        else if(noPlayer == 1 || noPlayer == 2)
        {
            // Keyboard players are 1 and 2; any other avatar with slot -1 gets no movement.
            movement = new Vector3(Input.GetAxis("Horizontal_Keyboard_P" + noPlayer) * cameraRight.x, 0.0f, Input.GetAxis("Vertical_Keyboard_P" + noPlayer) * cameraForward.z);
        }

        // Inputs shorter than about 0.22 (the square root of 0.05) count as idle and slow down.
        if (movement.sqrMagnitude > 0.05f)
        {
            speed = Mathf.SmoothDamp(speed, maxSpeed, ref currentVelocityMovement, accelerationTime);
        }
        else
        {
            speed = Mathf.SmoothDamp(speed, 0.0f, ref currentVelocityMovement, accelerationTime);
        }
        animator.SetFloat("Speed", speed);
        Vector3 motion = movement;
        // Normalizing makes direction independent of stick strength (a zero vector stays zero);
        // gravity is added after this, then scaled by the same factor.
        motion.Normalize();
        motion.y = Physics.gravity.y;

        motion *= speed * Time.fixedDeltaTime;
        characterController.Move(motion);
        // At speed 5 and fixedDeltaTime 0.02 the step is 0.1 long, squared 0.01, which is above
        // Update's 0.001 turning threshold.
        lastMovement = motion;
        lastMovement.y = 0.0f;
    }

    void Die()
	{
        game.play_death();
       

        // Weighted pick: with timers 6, 3 and 0 the total is 9; a draw of 7 passes the first (7 ≥
        // 6) and lands on the second (7 < 9). Dead avatars hold 0 and get no weight.
        float time_total = 0f;
        for (int i = 0; i < AVATARS.Count; i++)
		{
            time_total += AVATARS[i].timer;
		}

        float random = Random.Range(0f, time_total);
        float time_before = 0f;
        for(int i = 0; i < AVATARS.Count; i++)
        {
            if (random < AVATARS[i].timer + time_before)
            {
                AVATARS[i].IsHunter = true;
                AVATARS[i].GetComponent<fire>().LaMuerteVisible(true);
                
                // The bullets of the new hunter and of the dying avatar are destroyed and cleared.
                if (AVATARS[i].GetComponent<fire>().CurrentBullet != null)
                {
                    GameObject.Destroy(AVATARS[i].GetComponent<fire>().CurrentBullet);
                    AVATARS[i].GetComponent<fire>().CurrentBullet = null;
                }

                if (GetComponent<fire>().CurrentBullet != null)
                {
                    GameObject.Destroy(GetComponent<fire>().CurrentBullet);
                    GetComponent<fire>().CurrentBullet = null;
                }

                break;
            }
            else
            {
                time_before += AVATARS[i].timer;
            }
        }
        // isHunter is written directly below, so the IsHunter setter's shield is not triggered.
        timer = 0f;
        maxSpeed = 0f;
        isHunter = false;
        text.SetActive(false);

        dead = true;
        // Death plays the animation and then deactivates the object after 1.5 s.
        StartCoroutine("Death");

        int nbPlayersRemained = 0;
        int indexPlayerWin = 0;
        // indexPlayerWin ends on the last living avatar found.
        for(int i = 0; i < AVATARS.Count; ++i)
        {
            if(!AVATARS[i].Dead)
            {
                ++nbPlayersRemained;
                indexPlayerWin = i;
            }
        }
        if(nbPlayersRemained == 1)
        {
            ++Game.roundsWon[indexPlayerWin];
            AVATARS[indexPlayerWin].IsHunter = false;
            // Runs on the winner because this object is deactivated after 1.5 s, and that stops
            // any coroutines on it.
            AVATARS[indexPlayerWin].StartCoroutine(LaunchEndOfRound());
        }
        
	}

    IEnumerator Death()
    {
        animator.SetBool("Dead", true);
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    IEnumerator LaunchEndOfRound()
    {
        yield return new WaitForSeconds(1.5f);
        Application.LoadLevel("End_of_round");
    }

    public bool IsHunter
    {
        get { return isHunter; }
        // Clearing the role gives a 1.5 s shield; granting it restarts the grace second and plays
        // the sound on every grant but the first.
        set
        {
            isHunter = value;
            if(!value)
            {
                bouclier.SetActive(true);
                cooldown_bouclier = 1.5f;
            }

            if (value)
            {
                firstseconde = 1.0f;

                if (sound_new_hunter != null && first_new_hunter)
                {
                    GetComponent<AudioSource>().PlayOneShot(sound_new_hunter);
                }
                
                first_new_hunter = true;
            }
        }
    }

    public int NoPlayerInput
    {
        get { return noPlayerInput; }
    }

    public int NoPlayer
    {
        get { return noPlayer; }
    }

    public float Speed
    {
        get { return speed; }
        set { speed = value; }
    }

    public bool Dead
    {
        get { return dead; }
    }
}
