/*
 * Runs the player-count screen with mouse-driven GUITexture buttons: seven count buttons for 2 to
 * 8 players, a keyboard toggle, a shared-controllers toggle and a next button. Start wraps each
 * button in a ButtonTexture, restores both toggles from PlayerPrefs, stores the joystick count (at
 * most four) in Game.nbControllers and derives the largest count each input setup allows. Each
 * Update handles the count buttons, then the two toggles, then next, which loads the character
 * screen. Choosing a count writes the "UseKeyboard" and "OneGamepadForTwo" flags that count needs,
 * and switching a toggle off lowers Game.nbPlayers when the remaining inputs can't serve it.
 * selectedButton carries a chosen count to the end of Update so the other count buttons turn off.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuNbPlayers : MonoBehaviour
{
	//gui texture on
	[SerializeField] private Texture gui_2_players_off;
	[SerializeField] private Texture gui_2_players_over;
	[SerializeField] private Texture gui_2_players_on;
	[SerializeField] private Texture gui_3_players_off;
	[SerializeField] private Texture gui_3_players_over;
	[SerializeField] private Texture gui_3_players_on;
	[SerializeField] private Texture gui_4_players_off;
	[SerializeField] private Texture gui_4_players_over;
	[SerializeField] private Texture gui_4_players_on;
	[SerializeField] private Texture gui_5_players_off;
	[SerializeField] private Texture gui_5_players_over;
	[SerializeField] private Texture gui_5_players_on;
	[SerializeField] private Texture gui_6_players_off;
	[SerializeField] private Texture gui_6_players_over;
	[SerializeField] private Texture gui_6_players_on;
	[SerializeField] private Texture gui_7_players_off;
	[SerializeField] private Texture gui_7_players_over;
	[SerializeField] private Texture gui_7_players_on;
	[SerializeField] private Texture gui_8_players_off;
	[SerializeField] private Texture gui_8_players_over;
	[SerializeField] private Texture gui_8_players_on;
	[SerializeField] private Texture gui_keyboard_off;
	[SerializeField] private Texture gui_keyboard_over;
	[SerializeField] private Texture gui_keyboard_on;
	[SerializeField] private Texture gui_shared_controllers_off;
	[SerializeField] private Texture gui_shared_controllers_over;
	[SerializeField] private Texture gui_shared_controllers_on;
	[SerializeField] private Texture gui_next_off;
	[SerializeField] private Texture gui_next_over;
	[SerializeField] private Texture gui_next_on;
	
	//gui texture
	[SerializeField] private GUITexture guiTexture_2_players;
	[SerializeField] private GUITexture guiTexture_3_players;
	[SerializeField] private GUITexture guiTexture_4_players;
	[SerializeField] private GUITexture guiTexture_5_players;
	[SerializeField] private GUITexture guiTexture_6_players;
	[SerializeField] private GUITexture guiTexture_7_players;
	[SerializeField] private GUITexture guiTexture_8_players;
	[SerializeField] private GUITexture guiTexture_keyboard;
	[SerializeField] private GUITexture guiTexture_shared_controllers;
	[SerializeField] private GUITexture guiTexture_next;
	
	/// <summary>
	/// Count buttons in order, so index i stands for i + 2 players: index 0 is two players and
	/// index 6 is eight.
	/// </summary>
	private List<ButtonTexture> buttons;
	private ButtonTexture buttonKeyboard;
	private ButtonTexture buttonNext;
	private ButtonTexture buttonSharedControllers;

	/// <summary>
	/// Largest player count for each input setup, set once in Start from Game.nbControllers; a
	/// chosen count is compared against them to decide which toggles it needs.
	/// </summary>
	private int maxPlayersWithoutKeyboardAndSharedControllers;
	private int maxPlayersWithoutSharedControllers;
	private int maxPlayersWithoutKeyboard;
	private int maxPlayers;

	/// <summary>
	/// Cleared by a toggle or next press and set again on release, so the shared and next buttons,
	/// which check it, ignore a press another button has already used.
	/// </summary>
	private bool mouseButtonUp = true;
	
	void Start()
	{
		buttonKeyboard = new ButtonTexture(guiTexture_keyboard, gui_keyboard_off, gui_keyboard_over, gui_keyboard_on);
		buttonSharedControllers = new ButtonTexture(guiTexture_shared_controllers, gui_shared_controllers_off, gui_shared_controllers_over, gui_shared_controllers_on);
		buttonNext = new ButtonTexture(guiTexture_next, gui_next_off, gui_next_over, gui_next_on);
		
		// A missing key is written as 0 and the toggle keeps its initial state; a stored 1 shows
		// the toggle on and any other value shows it off.
		if(!PlayerPrefs.HasKey("UseKeyboard"))
		{
			PlayerPrefs.SetInt("UseKeyboard", 0);
			PlayerPrefs.Save();
		}
		else
		{
			int useKeyboard = PlayerPrefs.GetInt("UseKeyboard");
			if(useKeyboard == 1)
			{
				buttonKeyboard.Current = buttonKeyboard.On;
			}
			else
			{
				buttonKeyboard.Current = buttonKeyboard.Off;
			}
		}
		
		if(!PlayerPrefs.HasKey("OneGamepadForTwo"))
		{
			PlayerPrefs.SetInt("OneGamepadForTwo", 0);
			PlayerPrefs.Save();
		}
		else
		{
			int oneGamepad = PlayerPrefs.GetInt("OneGamepadForTwo");
			if(oneGamepad == 1)
			{
				buttonSharedControllers.Current = buttonSharedControllers.On;
			}
			else
			{
				buttonSharedControllers.Current = buttonSharedControllers.Off;
			}
		}
		
		// Counts connected joystick names, capped at four, and all four limits below derive from
		// this count.
		Game.nbControllers = Mathf.Min(Input.GetJoystickNames().Length, 4);
		
		buttons= new List<ButtonTexture>();
		
		buttons.Add(new ButtonTexture(guiTexture_2_players, gui_2_players_off, gui_2_players_over, gui_2_players_on));
		buttons.Add(new ButtonTexture(guiTexture_3_players, gui_3_players_off, gui_3_players_over, gui_3_players_on));
		buttons.Add(new ButtonTexture(guiTexture_4_players, gui_4_players_off, gui_4_players_over, gui_4_players_on));
		buttons.Add(new ButtonTexture(guiTexture_5_players, gui_5_players_off, gui_5_players_over, gui_5_players_on));
		buttons.Add(new ButtonTexture(guiTexture_6_players, gui_6_players_off, gui_6_players_over, gui_6_players_on));
		buttons.Add(new ButtonTexture(guiTexture_7_players, gui_7_players_off, gui_7_players_over, gui_7_players_on));
		buttons.Add(new ButtonTexture(guiTexture_8_players, gui_8_players_off, gui_8_players_over, gui_8_players_on));
		
		// Worked example with two controllers: maxPlayers 6, without keyboard 4, without shared
		// controllers 3, with neither 2. With no controller they are 2, 0, 1 and 0.
		maxPlayers = Game.nbControllers * 2 + 2;
		maxPlayersWithoutKeyboard = Game.nbControllers * 2;
		maxPlayersWithoutSharedControllers = Game.nbControllers + 1;
		maxPlayersWithoutKeyboardAndSharedControllers = Game.nbControllers;
		
		// Buttons for counts above maxPlayers are dimmed, since index maxPlayers - 1 is the count
		// maxPlayers + 1. Two controllers start at index 5 and dim 7 and 8; four controllers give
		// min(9, 8) = 8 and dim none.
		for(int i = Mathf.Min(maxPlayers - 1, 8); i < buttons.Count; i++)
		{
			buttons[i].GuiTexture.texture = buttons[i].Over;
			buttons[i].GuiTexture.color = new Color(1, 1, 1, 0.05f);
		}
			
		// Two players is the starting choice, shown by turning the first count button on.
		Game.nbPlayers = 2;
		buttons[0].Current = buttons[0].On;
	}
	
	void Update()
	{	
		// Stays -1 unless a count is chosen or forced this frame, then holds that button's index.
		// The loop that follows visits only reachable counts, using the same bound as the dimming
		// loop in Start.
		int selectedButton = -1;
		// BOUTONS NOMBRE DE JOUEURS
		for (int i = 0; i < Mathf.Min(maxPlayers - 1, 8) && i < buttons.Count && buttons.Count >= 0; i++)
		{
			// A button already on ignores the mouse, so clicking the current count does nothing.
			if(buttons[i].Current != buttons[i].On)
			{
				if(buttons[i].GuiTexture.HitTest(Input.mousePosition, Camera.main))
				{
					if(Input.GetMouseButtonDown(0))
					{
						{
							buttons[i].Current = buttons[i].On;
							
							// i + 2 is the chosen count, and the first limit it fits decides the
							// toggles, so sharing controllers is tried before the keyboard. With
							// two controllers, 2 players turns both off, 3 or 4 turn only sharing
							// on, and 5 or 6 turn both on.
							if (i + 2 <= maxPlayersWithoutKeyboardAndSharedControllers)
							{
								PlayerPrefs.SetInt("UseKeyboard", 0);
								PlayerPrefs.SetInt("OneGamepadForTwo", 0);
								PlayerPrefs.Save();
								buttonKeyboard.Current = buttonKeyboard.Off;
								buttonSharedControllers.Current = buttonSharedControllers.Off;
							}
							else if (i + 2 <= maxPlayersWithoutKeyboard)
							{
								PlayerPrefs.SetInt("UseKeyboard", 0);
								PlayerPrefs.SetInt("OneGamepadForTwo", 1);
								PlayerPrefs.Save();
								buttonKeyboard.Current = buttonKeyboard.Off;
								buttonSharedControllers.Current = buttonSharedControllers.On;
							}
							else if (i + 2 <= maxPlayersWithoutSharedControllers)
							{
								PlayerPrefs.SetInt("UseKeyboard", 1);
								PlayerPrefs.SetInt("OneGamepadForTwo", 0);
								PlayerPrefs.Save();
								buttonKeyboard.Current = buttonKeyboard.On;
								buttonSharedControllers.Current = buttonSharedControllers.Off;
							}
							else if (i + 2 <= maxPlayers)
							{
								PlayerPrefs.SetInt("UseKeyboard", 1);
								PlayerPrefs.SetInt("OneGamepadForTwo", 1);
								PlayerPrefs.Save();
								buttonKeyboard.Current = buttonKeyboard.On;
								buttonSharedControllers.Current = buttonSharedControllers.On;
							}
							
							Game.nbPlayers = i + 2;
							selectedButton = i;
						}
					}
					else
					{
						buttons[i].Current = buttons[i].Over;
					}
				}
				else
				{
					// Only the over state reverts when the pointer leaves, so a chosen count stays
					// on.
					if(buttons[i].Current == buttons[i].Over)
						buttons[i].Current = buttons[i].Off;
				}
			}
		}
		
		// KEYBOARD
		if(buttonKeyboard.GuiTexture.HitTest(Input.mousePosition, Camera.main))
		{
			// The keyboard toggle doesn't check mouseButtonUp itself, but it clears it so the
			// shared and next buttons ignore the same press.
			if(Input.GetMouseButtonDown(0))
			{
				if(buttonKeyboard.Current != buttonKeyboard.On)
				{
					buttonKeyboard.Current = buttonKeyboard.On;
					PlayerPrefs.SetInt("UseKeyboard", 1);
					PlayerPrefs.Save();
					mouseButtonUp = false;
				}
				else
				{
					// Switching off leaves the toggle in its over state, since the pointer is
					// still on it.
					buttonKeyboard.Current = buttonKeyboard.Over;
					PlayerPrefs.SetInt("UseKeyboard", 0);
					PlayerPrefs.Save();
					
					// Turning the keyboard off lowers the count to what the remaining setup
					// allows, but not below two, the smallest count, and selects that count's
					// button.
					if(buttonSharedControllers.Current == buttonSharedControllers.Off)
					{
						if(Game.nbPlayers > maxPlayersWithoutKeyboardAndSharedControllers)
						{
							Game.nbPlayers = Mathf.Max(maxPlayersWithoutKeyboardAndSharedControllers, 2);
							buttons[Game.nbPlayers - 2].Current = buttons[Game.nbPlayers - 2].On;
							selectedButton = Game.nbPlayers - 2;
						}
					}
					else
					{
						// Example with two controllers and sharing on: six players exceed
						// maxPlayersWithoutKeyboard 4, so the count drops to 4 and button index 2
						// turns on.
						if(Game.nbPlayers > maxPlayersWithoutKeyboard)
						{
							Game.nbPlayers = Mathf.Max(maxPlayersWithoutKeyboard, 2);
							buttons[Game.nbPlayers - 2].Current = buttons[Game.nbPlayers - 2].On;
							selectedButton = Game.nbPlayers - 2;
						}
					}
					
					mouseButtonUp = false;
				}
			}
			
			// While hovered, any state but on becomes over; this also runs in the frame of a
			// click.
			if(buttonKeyboard.Current != buttonKeyboard.On)
			{
				buttonKeyboard.Current = buttonKeyboard.Over;
			}
		}
		else
		{
			if(buttonKeyboard.Current != buttonKeyboard.On)
			{
				if(buttonKeyboard.Current == buttonKeyboard.Over)
					buttonKeyboard.Current = buttonKeyboard.Off;
			}
		}

		//SHARED
		if(buttonSharedControllers.GuiTexture.HitTest(Input.mousePosition, Camera.main))
		{
			if(Input.GetMouseButtonDown(0) && mouseButtonUp)
			{
				if(buttonSharedControllers.Current != buttonSharedControllers.On)
				{
					buttonSharedControllers.Current = buttonSharedControllers.On;
					PlayerPrefs.SetInt("OneGamepadForTwo", 1);
					PlayerPrefs.Save();
					mouseButtonUp = false;
				}
				else
				{
					buttonSharedControllers.Current = buttonSharedControllers.Over;
					PlayerPrefs.SetInt("OneGamepadForTwo", 0);
					PlayerPrefs.Save();
					
					if(buttonKeyboard.Current == buttonKeyboard.Off)
					{
						if(Game.nbPlayers > maxPlayersWithoutKeyboardAndSharedControllers)
						{
							Game.nbPlayers = Mathf.Max(maxPlayersWithoutKeyboardAndSharedControllers, 2);
							buttons[Game.nbPlayers - 2].Current = buttons[Game.nbPlayers - 2].On;
							selectedButton = Game.nbPlayers - 2;
						}
					}
					else
					{
						// Example with two controllers and the keyboard on: five players exceed
						// maxPlayersWithoutSharedControllers 3, so the count drops to 3 and button
						// index 1 turns on.
						if(Game.nbPlayers > maxPlayersWithoutSharedControllers)
						{
							Game.nbPlayers = Mathf.Max(maxPlayersWithoutSharedControllers, 2);
							buttons[Game.nbPlayers - 2].Current = buttons[Game.nbPlayers - 2].On;
							selectedButton = Game.nbPlayers - 2;
						}
					}
					
					mouseButtonUp = false;
				}
			}
			
			if(buttonSharedControllers.Current != buttonSharedControllers.On)
			{
				buttonSharedControllers.Current = buttonSharedControllers.Over;
			}
		}
		else
		{
			if(buttonSharedControllers.Current != buttonSharedControllers.On)
			{
				if(buttonSharedControllers.Current == buttonSharedControllers.Over)
					buttonSharedControllers.Current = buttonSharedControllers.Off;
			}
		}
		
		//NEXT
		if(buttonNext.GuiTexture.HitTest(Input.mousePosition, Camera.main))
		{
			// The press also needs next not already on, so the load is asked for once; the
			// character screen reads Game.nbPlayers and both PlayerPrefs flags.
			if(Input.GetMouseButtonDown(0) && mouseButtonUp && buttonNext.Current != buttonNext.On)
			{
				buttonNext.Current = buttonNext.On;
				mouseButtonUp = false;
				Application.LoadLevel("Select_characters");
			}
			
			if(buttonNext.Current != buttonNext.On)
			{
				buttonNext.Current = buttonNext.Over;
			}
		}
		else
		{
			if(buttonNext.Current != buttonNext.On)
			{
				if(buttonNext.Current == buttonNext.Over)
					buttonNext.Current = buttonNext.Off;
			}
		}
		
		// When a count was chosen or forced this frame, every other reachable count button turns
		// off; 2 * nbControllers + 1 equals maxPlayers - 1, so this covers the same buttons as the
		// first loop.
		if (selectedButton != -1)
			for(int i = 0; i < Mathf.Min(2 * Game.nbControllers + 1, 8) && i < buttons.Count; i++)
				if (i != selectedButton)
					buttons[i].Current = buttons[i].Off;
		
		// The flag is re-armed on release, after every button has checked it this frame.
		if(Input.GetMouseButtonUp(0))
			mouseButtonUp = true;
		
    }
}
