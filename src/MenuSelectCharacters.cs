/*
 * Runs character selection over eight on-screen slots, each tied to one input. Start shows each
 * slot's stored pick from Game.charactersIndex and hides the slots the chosen player count and
 * sharing mode leave unused. Update maps each visible slot to a keyboard or gamepad input suffix.
 * A fire press toggles the slot's ready frame between green and red, and the vertical axis cycles
 * characters while the slot is not ready. Once every visible slot is ready the level screen loads,
 * and Escape returns to the player-count screen.
 */
using UnityEngine;

public class MenuSelectCharacters : MonoBehaviour
{
	[SerializeField] private GUITexture[] arrowsDown;
	[SerializeField] private GUITexture[] arrowsUp;
	[SerializeField] private GUITexture[] characters;
	[SerializeField] private GUITexture[] frameCharacters;
	[SerializeField] private Texture[] charactersAvailable;
	[SerializeField] private Texture frameGreen;
	[SerializeField] private Texture frameRed;

	/// <summary>
	/// One flag per slot, starting false, so a stick or key already held when the screen opens must
	/// return to rest before it moves that slot.
	/// </summary>
	private bool[] antiRepeat = new bool[8];
	private bool[] playersReady = new bool[8];

	void Start()
	{
		// Each slot shows the character it holds, so a return to this screen keeps the picks shown.
		for(int i = 0; i < 8; i ++)
		{
			characters[i].texture = charactersAvailable[Game.charactersIndex[i]];
		}
		
		// With shared controllers, slots 0 to nbPlayers - 1 are shown. Otherwise only even slots
		// below 2 * nbPlayers are, so three players use slots 0, 2 and 4.
		if(PlayerPrefs.GetInt("OneGamepadForTwo") == 1)
		{
			for(int i = Game.nbPlayers; i < 8; i ++)
			{
				arrowsDown[i].enabled = false;
				arrowsUp[i].enabled = false;
				frameCharacters[i].enabled = false;
				characters[i].enabled = false;
			}
		}
		else
		{
			for(int i = 0; i < 8; i ++)
			{
				if (i % 2 == 1 || i + 1 > Game.nbPlayers*2)
				{
					arrowsDown[i].enabled = false;
					arrowsUp[i].enabled = false;
					frameCharacters[i].enabled = false;
					characters[i].enabled = false;
				}
			}
		}
	}
	
	void Update()
	{
		int playerNb = 0;
		
		for(int i = 0; i < 8; i++)
		{
			if(characters[i].enabled)
			{
				// With the keyboard on, slots 0 and 1 read keyboard inputs P1 and P2, and each
				// slot i above them reads gamepad P(i - 1), so slot 2 is gamepad P1. Without the
				// keyboard, slot i reads gamepad P(i + 1).
				if(PlayerPrefs.GetInt("UseKeyboard") == 1)
				{
					if(i+1 > 2)
					{
						playerNb = i-1;
					}
					else
					{
						playerNb = i+1;
					}
				}
				else
				{
					playerNb = i+1;
				}	
				
				if(PlayerPrefs.GetInt("UseKeyboard") == 0 || i > 1)
				{
					if(Input.GetButtonDown("Fire_P" + playerNb.ToString()))
					{
						playersReady[i] = !playersReady[i];
						
						if(playersReady[i])
						{
							frameCharacters[i].texture = frameGreen;
						}
						else
						{
							frameCharacters[i].texture = frameRed;
						}
					}
						
					if(!playersReady[i])
					{
						// Gamepad moves need the stick past 0.9 and re-arm below 0.9, so one push
						// steps one character. Indexes wrap, so with five characters 4 + 1 gives 0
						// and 0 - 1 gives 4.
						if(Input.GetAxis("Vertical_P" + playerNb.ToString()) > 0.9f && antiRepeat[i])
						{
							Game.charactersIndex[i]++;
							if(Game.charactersIndex[i] >= charactersAvailable.Length)
							{
								Game.charactersIndex[i] = 0;
							}
							
							characters[i].texture = charactersAvailable[Game.charactersIndex[i]];
							
							antiRepeat[i] = false;
						}
						else if(Input.GetAxis("Vertical_P" + playerNb.ToString()) < -0.9f && antiRepeat[i])
						{
							Game.charactersIndex[i]--;
							if(Game.charactersIndex[i] < 0)
							{
								Game.charactersIndex[i] = charactersAvailable.Length - 1;
							}
							
							characters[i].texture = charactersAvailable[Game.charactersIndex[i]];
							
							antiRepeat[i] = false;
						}
						else if(Mathf.Abs(Input.GetAxis("Vertical_P" + playerNb.ToString())) < 0.9f)
						{
							antiRepeat[i] = true;
						}
					}
				}
				else
				{
					if(Input.GetButtonDown("Fire_Keyboard_P" + playerNb.ToString()))
					{
						playersReady[i] = !playersReady[i];
						
						if(playersReady[i])
						{
							frameCharacters[i].texture = frameGreen;
						}
						else
						{
							frameCharacters[i].texture = frameRed;
						}
					}
					
					if(!playersReady[i])
					{
						// Keyboard moves act on any nonzero axis value and re-arm only at exactly
						// zero.
						if(Input.GetAxis("Vertical_Keyboard_P" + playerNb.ToString()) > 0.0f && antiRepeat[i])
						{
							Game.charactersIndex[i]++;
							if(Game.charactersIndex[i] >= charactersAvailable.Length)
							{
								Game.charactersIndex[i] = 0;
							}

							characters[i].texture = charactersAvailable[Game.charactersIndex[i]];
							
							antiRepeat[i] = false;
						}
						else if(Input.GetAxis("Vertical_Keyboard_P" + (i+1).ToString()) < -0.0f && antiRepeat[i])
						{
							Game.charactersIndex[i]--;
							if(Game.charactersIndex[i] < 0)
							{
								Game.charactersIndex[i] = charactersAvailable.Length - 1;
							}
							
							characters[i].texture = charactersAvailable[Game.charactersIndex[i]];
							
							antiRepeat[i] = false;
						}
						else if(Mathf.Abs(Input.GetAxis("Vertical_Keyboard_P" + (i+1).ToString())) == 0.0f)
						{
							antiRepeat[i] = true;
						}
					}
				}
			}
		}
		
		// The screen ends once every visible slot is ready; with no visible slot, no unready slot
		// is found and the check passes at once.
		bool stopMenu = true;
		
		for(int i = 0; i < 8; i++)
		{
			if(characters[i].enabled && !playersReady[i])
			{
				stopMenu = false;
				break;
			}
		}
		
		if(stopMenu)
		{
			Application.LoadLevel("Select_levels");
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("Select_nb_players");
		}
	}
}
