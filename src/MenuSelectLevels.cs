/*
 * Runs the match setup screen as three rows, rounds, level and play, chosen by indexMenu, with
 * player one's keyboard or gamepad as "UseKeyboard" says. Horizontal input changes Game.nbRounds,
 * wrapping within 1 to MAX_ROUNDS, or Game.levelIndex, wrapping over the level textures. Vertical
 * input moves between rows with wrap-around, and the arrow pairs and play texture then show the
 * active row. Fire on the play row loads the tutorial for a first game, or else the arena named
 * from the level index. Escape returns to character selection.
 */
using UnityEngine;

public class MenuSelectLevels : MonoBehaviour
{
	[SerializeField] private Texture[] levels;
	[SerializeField] private GUITexture levelGUITexture;
	[SerializeField] private GUITexture arrowLeftLevel;
	[SerializeField] private GUITexture arrowRightLevel;
	[SerializeField] private GUIText numberOfRounds;
	[SerializeField] private GUITexture arrowLeftRounds;
	[SerializeField] private GUITexture arrowRightRounds;
	[SerializeField] private GUITexture play;
	[SerializeField] private Texture play_off;
	[SerializeField] private Texture play_over;
	[SerializeField] private Texture play_on;

	/// <summary>
	/// Selected row: 0 is rounds, 1 is level and 2 is play; it starts at 0.
	/// </summary>
	private int indexMenu;
	private int levelIndex;
	/// <summary>
	/// Both flags start false, so an axis held on entry must return to rest before it counts.
	/// </summary>
	private bool antiRepeatHorizontal;
	private bool antiRepeatVertical;

	void Start()
	{
		// The level arrows start hidden to match the rounds row, and the level choice resets to
		// the first entry.
		arrowLeftLevel.enabled = false;
		arrowRightLevel.enabled = false;
		Game.levelIndex = 0;
	}
	
	void Update()
	{
		switch (indexMenu)
		{
		// Keyboard axes act on any nonzero value and re-arm only at zero, while gamepad axes need
		// 0.9 either way and re-arm below it, so each push changes the value by one.
		case 0:
			//rounds
			if(PlayerPrefs.GetInt("UseKeyboard") == 1)
			{
				if(Input.GetAxis("Horizontal_Keyboard_P1") > 0f && antiRepeatHorizontal)
				{
					Game.nbRounds++;
					// Rounds wrap within 1..MAX_ROUNDS, so 6 + 1 gives 1 and 1 - 1 gives 6.
					if(Game.nbRounds > Game.MAX_ROUNDS)
					{
						Game.nbRounds = 1;
					}
					
					numberOfRounds.text = Game.nbRounds.ToString();
					
					antiRepeatHorizontal = false;
				}
				else if(Input.GetAxis("Horizontal_Keyboard_P1") < -0f && antiRepeatHorizontal)
				{
					Game.nbRounds--;
					if(Game.nbRounds < 1)
					{
						Game.nbRounds = Game.MAX_ROUNDS;
					}
					
					numberOfRounds.text = Game.nbRounds.ToString();
					
					antiRepeatHorizontal = false;
				}
				else if(Mathf.Abs(Input.GetAxis("Horizontal_Keyboard_P1")) == 0f)
				{
					antiRepeatHorizontal = true;
				}
			}
			else
			{
				if(Input.GetAxis("Horizontal_P1") > 0.9f && antiRepeatHorizontal)
				{
					Game.nbRounds++;
					if(Game.nbRounds > Game.MAX_ROUNDS)
					{
						Game.nbRounds = 1;
					}
					
					numberOfRounds.text = Game.nbRounds.ToString();
					
					antiRepeatHorizontal = false;
				}
				else if(Input.GetAxis("Horizontal_P1") < -0.9f && antiRepeatHorizontal)
				{
					Game.nbRounds--;
					if(Game.nbRounds < 1)
					{
						Game.nbRounds = Game.MAX_ROUNDS;
					}
					
					numberOfRounds.text = Game.nbRounds.ToString();
					
					antiRepeatHorizontal = false;
				}
				else if(Mathf.Abs(Input.GetAxis("Horizontal_P1")) < 0.9f)
				{
					antiRepeatHorizontal = true;
				}
			}
			break;
		case 1:
			//levels
			if(PlayerPrefs.GetInt("UseKeyboard") == 1)
			{
				if(Input.GetAxis("Horizontal_Keyboard_P1") > 0 && antiRepeatHorizontal)
				{
					// Levels wrap like rounds: stepping past the last texture goes back to index
					// 0, and stepping below 0 goes to the last.
					Game.levelIndex++;
					if(Game.levelIndex >= levels.Length)
					{
						Game.levelIndex = 0;
					}
					
					levelGUITexture.texture = levels[Game.levelIndex];
					
					antiRepeatHorizontal = false;
				}
				else if(Input.GetAxis("Horizontal_Keyboard_P1") < -0 && antiRepeatHorizontal)
				{
					Game.levelIndex--;
					if(Game.levelIndex < 0)
					{
						Game.levelIndex = levels.Length - 1;
					}
					
					levelGUITexture.texture = levels[Game.levelIndex];
					
					antiRepeatHorizontal = false;
				}
				else if(Mathf.Abs(Input.GetAxis("Horizontal_Keyboard_P1")) == 0f)
				{
					antiRepeatHorizontal = true;
				}
			}
			else
			{
				if(Input.GetAxis("Horizontal_P1") > 0.9f && antiRepeatHorizontal)
				{
					Game.levelIndex++;
					if(Game.levelIndex >= levels.Length)
					{
						Game.levelIndex = 0;
					}
					
					levelGUITexture.texture = levels[Game.levelIndex];
					
					antiRepeatHorizontal = false;
				}
				else if(Input.GetAxis("Horizontal_P1") < -0.9f && antiRepeatHorizontal)
				{
					Game.levelIndex--;
					if(Game.levelIndex < 0)
					{
						Game.levelIndex = levels.Length - 1;
					}
					
					levelGUITexture.texture = levels[Game.levelIndex];
					
					antiRepeatHorizontal = false;
				}
				else if(Mathf.Abs(Input.GetAxis("Horizontal_P1")) < 0.9f)
				{
					antiRepeatHorizontal = true;
				}
			}
			break;
		case 2:
			// Fire is read as an axis while play is selected, so holding it also loads; index 0
			// gives the scene name ArenaI-1.
			if(PlayerPrefs.GetInt("UseKeyboard") == 1)
			{
				if(Input.GetAxis("Fire_Keyboard_P1") > 0f)
				{
					play.texture = play_on;
					
					if(Game.firstGame)
					{
						Application.LoadLevel("Tutoriel");
					}
					else
					{
						Application.LoadLevel("ArenaI-"+(Game.levelIndex + 1));
					}
				}
			}
			else
			{
				if(Input.GetAxis("Fire_P1") > 0.9f)
				{
					play.texture = play_on;
					
					if(Game.firstGame)
					{
						Application.LoadLevel("Tutoriel");
					}
					else
					{
						Application.LoadLevel("ArenaI-"+(Game.levelIndex + 1));
					}
				}
			}
			break;
		}
		
		if(PlayerPrefs.GetInt("UseKeyboard") == 1)
		{
			// Down on the axis moves to the next row and up to the previous, wrapping so that play
			// moves on to rounds and rounds moves back to play; the rounds text is refreshed on
			// every move.
			if(Input.GetAxis("Vertical_Keyboard_P1") < 0f && antiRepeatVertical)
			{
				indexMenu++;
				if(indexMenu > 2)
				{
					indexMenu = 0;
				}
				numberOfRounds.text = Game.nbRounds.ToString();
				antiRepeatVertical = false;
			}
			else if(Input.GetAxis("Vertical_Keyboard_P1") > 0f && antiRepeatVertical)
			{
				indexMenu--;
				if(indexMenu < 0)
				{
					indexMenu = 2;
				}
				
				numberOfRounds.text = Game.nbRounds.ToString();
				antiRepeatVertical = false;
			}
			else if(Mathf.Abs(Input.GetAxis("Vertical_Keyboard_P1")) == 0f)
			{
				antiRepeatVertical = true;
			}
		}
		else
		{
			if(Input.GetAxis("Vertical_P1") < -0.9f && antiRepeatVertical)
			{
				indexMenu++;
				if(indexMenu > 2)
				{
					indexMenu = 0;
				}
				numberOfRounds.text = Game.nbRounds.ToString();
				antiRepeatVertical = false;
			}
			else if(Input.GetAxis("Vertical_P1") > 0.9f && antiRepeatVertical)
			{
				indexMenu--;
				if(indexMenu < 0)
				{
					indexMenu = 2;
				}
				
				numberOfRounds.text = Game.nbRounds.ToString();
				antiRepeatVertical = false;
			}
			else if(Mathf.Abs(Input.GetAxis("Vertical_P1")) < 0.9f)
			{
				antiRepeatVertical = true;
			}
		}
		
		// The play texture and which arrow pair is enabled show the active row.
		if(indexMenu == 2) //play
		{
			play.texture = play_over;
			arrowLeftLevel.enabled = false;
			arrowRightLevel.enabled = false;
			arrowLeftRounds.enabled = false;
			arrowRightRounds.enabled = false;
		}
		else if(indexMenu == 1) //level
		{
			play.texture = play_off;
			arrowLeftLevel.enabled = true;
			arrowRightLevel.enabled = true;
			arrowLeftRounds.enabled = false;
			arrowRightRounds.enabled = false;
		}
		else //rounds
		{
			play.texture = play_off;
			arrowLeftLevel.enabled = false;
			arrowRightLevel.enabled = false;
			arrowLeftRounds.enabled = true;
			arrowRightRounds.enabled = true;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("Select_characters");
		}
	}
}
