/*
 * Shows the tutorial pages in order, one more per fire press from player one's keyboard or gamepad
 * as "UseKeyboard" says. Past the last page it clears Game.firstGame and loads the arena picked by
 * Game.levelIndex.
 */
using UnityEngine;

public class Tutoriel : MonoBehaviour
{
	private int indexTutoriel;
	[SerializeField] private Texture[] tutorielTextures;
	[SerializeField] private GUITexture tutorielGUI;

	void Update()
	{
		if(PlayerPrefs.GetInt("UseKeyboard") == 1)
		{
			if(Input.GetButtonDown("Fire_Keyboard_P1"))
			{
				indexTutoriel++;
			}
		}
		else
		{
			if(Input.GetButtonDown("Fire_P1"))
			{
				indexTutoriel++;
			}
		}
		
		if(indexTutoriel < tutorielTextures.Length)
		{
			tutorielGUI.texture = tutorielTextures[indexTutoriel];
		}
		else
		{
			Game.firstGame = false;
			Application.LoadLevel("ArenaI-"+(Game.levelIndex + 1));
		}
	}
}
