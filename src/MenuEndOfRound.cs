/*
 * Shows each player's round wins, announces an overall winner once someone has reached nbRounds,
 * and waits for player 1's fire button to continue.
 */
using UnityEngine;

public class MenuEndOfRound : MonoBehaviour
{
	[SerializeField]
	private GUIText[] guiTextRoundsWon;
	[SerializeField]
	private GUIText titleRounds;
	private int indexPlayerVictorious = -1;

	void Start()
	{	
		indexPlayerVictorious = -1;

	    for (int i = 0; i < Game.roundsWon.Length; ++i)
	    {
			// When several players qualify, the lowest player number wins.
			if (Game.roundsWon[i] >= Game.nbRounds)
			{
				indexPlayerVictorious = i;
				break;
			}
	    }

		if (indexPlayerVictorious != -1)
		{
			titleRounds.text = "Player " + (indexPlayerVictorious + 1) + " wins !";
			audio.Play();
		}

		// Fills eight labels, one per roundsWon entry.
		for (int i = 0; i < 8; ++i)
		{
			guiTextRoundsWon[i].text = Game.roundsWon[i] + "";
		}

		// Clears the avatars and counters for the next scene but keeps roundsWon.
		Game.Reset();
	}

	void Update()
	{
		if(PlayerPrefs.GetInt("UseKeyboard") == 1)
		{
			if(Input.GetButton("Fire_Keyboard_P1"))
			{
				if (indexPlayerVictorious == -1)
				{
			    	// With no winner yet, loads the next arena by name; levelIndex 1 gives
			    	// ArenaI-2.
			    	Application.LoadLevel("ArenaI-" + (Game.levelIndex + 1));
				}
				else
				{
					// After a win, the scores, round target and level go back to their starting
					// values.
					Game.nbRounds = 1;
					Game.roundsWon = new int[8];
					Game.levelIndex = 1;
					Application.LoadLevel("Select_levels");
				}
			}
		}
		else
		{
			if(Input.GetButton("Fire_P1"))
			{
				if (indexPlayerVictorious == -1)
				{
			    	Application.LoadLevel("ArenaI-" + (Game.levelIndex + 1));
				}
				else
				{
					Game.nbRounds = 1;
					Game.roundsWon = new int[8];
					Game.levelIndex = 1;
					Application.LoadLevel("Select_levels");
				}
			}
		}
	}
}
